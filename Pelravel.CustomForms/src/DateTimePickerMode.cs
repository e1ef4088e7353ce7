namespace Pelravel.CustomForms
{
    /// <summary>
    /// date picker mode
    /// </summary>
    public enum DateTimePickerMode
    {
        /// <summary>
        /// Chooses whether the picker edits date, time or both.
        /// </summary>
        Date,
        Time,
        DateTime
    }
}
