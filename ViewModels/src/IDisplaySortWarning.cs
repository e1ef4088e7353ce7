namespace ViewModels
{
    /// <summary>
    /// Implemented by both property cells and their infos, so the flag exists at both levels.
    /// </summary>
    public interface IDisplaySortWarning
    {
        /// <summary>
        /// If the cell should display sort order.
        /// </summary>
        bool ShouldDisplaySortOrder { get; set; }
    }
}
