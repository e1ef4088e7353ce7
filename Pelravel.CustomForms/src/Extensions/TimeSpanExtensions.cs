using System;
using System.Globalization;
namespace Pelravel.CustomForms.Extensions
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Returns String Format based Days.
        /// </summary>
        /// <returns>The format.</returns>
        /// <param name="timeSpan">Time span.</param>
        public static string GetFormat(this TimeSpan? timeSpan)
        {
            // A null span formats as zero, which gives "0h 00m".
            var time = timeSpan ?? TimeSpan.FromHours(0);
            // Days appear only when there is at least one whole day. For example, 1 day 2 hours 5
            // minutes gives "1d 2h 05m".
            var format = (time.Days > 0) ? "d'd 'h'h 'mm'm'" : "h'h 'mm'm'";
            return time.ToString(format, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Hours as a time span; hours that no time span holds (not a number, too many) give zero.
        /// </summary>
        public static TimeSpan TryFromHours(this double hours)
            => double.IsNaN(hours) || Math.Abs(hours) >= TimeSpan.MaxValue.TotalHours ? TimeSpan.Zero : TimeSpan.FromHours(hours);
    }
}
