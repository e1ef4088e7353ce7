using Common.Models.Generated;

namespace Common.Extensions
{
    /// <summary>
    /// Extension Methods for <see cref="OrderSegment"/>.
    /// </summary>
    public static class OrderSegmentExtensions
    {
        /// <summary>
        /// Determines whether order segments and lines can be added/edited from the <paramref name="obj"/> <see cref="OrderSegment"/>.
        /// </summary>
        /// <param name="obj">The order segment.</param>
        /// <returns>True if order segments and lines can be added/edited from the order segment; otherwise, false.</returns>
        public static bool CanEditAndAddOrderLines(this OrderSegment obj)
        {
            // A segment with no loaded status, or a null segment, is treated as editable.
            if (obj?.OrderSegmentStatus != null)
            {
                // A null IsClosedStatus counts as open.
                return !(obj.OrderSegmentStatus.IsClosedStatus ?? false);
            }

            return true;
        }
    }
}
