namespace Pelravel.Common.Models
{
    /// <summary>
    /// Any object that implements this interface has some unique identifier.
    /// </summary>
    public interface IIdentifiableObject
    {
        /// <summary>
        /// A unique integer that identifies the object.
        /// </summary>
        int Id { get; set; }
    }
}
