namespace ViewModels.Infos
{
    /// <summary>
    /// An interface for a generic section's info.
    /// </summary>
    public interface ISectionInfo<T> : ICollectionInfo<T>, ICellInfo
    {
        /// <summary>
        /// Gets if this section is collapsed or not.
        /// </summary>
        /// <value>True or false.</value>
        bool IsCollapsed { get; }
    }
}
