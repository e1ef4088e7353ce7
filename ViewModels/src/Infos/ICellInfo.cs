namespace ViewModels.Infos
{
    /// <summary>
    /// An interface for a generic cell's info.
    /// </summary>
    public interface ICellInfo : IViewInfo
    {
        /// <summary>
        /// The Identification number associated with this cell.
        /// </summary>
        int EntityId { get; set; }
        /// <summary>
        /// If the cell is added to the view model.
        /// </summary>
        bool IsAdded { get; set; }
        /// <summary>
        /// Gets the subtitle.
        /// </summary>
        /// <value>The subtitle.</value>
        string Subtitle { get; }
        /// <summary>
        /// Gets the background color.
        /// </summary>
        /// <value>The background color.</value>
        string BackgroundColor { get; }
    }
}
