namespace ViewModels
{
    /// <summary>
    /// An interface for a picker value handler.
    /// </summary>
    /// <typeparam name="T">The type of value Converting from/to.</typeparam>
    public interface IPickerValueHandler<T> : IValueHandler<T>
    {
        /// <summary>
        /// Gets the display string for a value.
        /// </summary>
        /// <value>The display string.</value>
        IDisplayString DisplayString { get; }
        /// <summary>
        /// Gets the cell image for a value.
        /// </summary>
        /// <value>The image cell.</value>
        ICellImage CellImage { get; }
        /// <summary>
        /// Converts a value to the type of value specified.
        /// </summary>
        /// <returns>The converted value.</returns>
        /// <param name="obj">The value to convert.</param>
        T Convert(object obj);
        /// <summary>
        /// Compares two values.
        /// </summary>
        /// <param name="obj1">The first value to compare.</param>
        /// <param name="obj2">The second value to compare.</param>
        /// <returns>True if they are the same, false if they are different.</returns>
        bool ItemEquals(object obj1, object obj2);
    }
}
