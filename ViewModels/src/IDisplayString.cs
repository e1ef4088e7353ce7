namespace ViewModels
{
    /// <summary>
    /// An interface to display strings when a object is in the picker cell.
    /// </summary>
    public interface IDisplayString
    {
        /// <summary>
        /// Gets the display information for the specified object.
        /// </summary>
        /// <returns>The display information.</returns>
        /// <param name="o">The object to get the display information for.</param>
        /// <param name="onlyDisplayValue">If only display the value.</param>
        (string, string) GetDisplayString(object o, bool onlyDisplayValue);
        /// <summary>
        /// Gets the text for the none choice title.
        /// </summary>
        string NoneTitleText { get; }
        /// <summary>
        /// Gets the text for the none choice subtitle.
        /// </summary>
        string NoneSubtitleText { get; }
    }
}
