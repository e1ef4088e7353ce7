namespace ViewModels
{
    /// <summary>
    /// An interface for formatting a object.
    /// </summary>
    public interface IFormatter
    {
        /// <summary>
        /// Formats the specified object by returning a string that represents it.
        /// </summary>
        /// <returns>The string that represents the object.</returns>
        /// <param name="data">The object to format.</param>
        string Format(object data);
    }
}
