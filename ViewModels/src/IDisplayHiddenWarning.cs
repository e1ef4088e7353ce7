namespace ViewModels
{
    /// <summary>
    /// Implemented by both property cells and their infos, so the flag exists at both levels.
    /// </summary>
    public interface IDisplayHiddenWarning
    {
        /// <summary>
        /// If this cell should display it's hidden.
        /// </summary>
        /// <value>True or false.</value>
        bool ShouldDisplayShowOnMobileWarning { get; set; }
    }
}
