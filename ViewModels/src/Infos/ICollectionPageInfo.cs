namespace ViewModels.Infos
{
    /// <summary>
    /// An interface for the info of a page that lists linked items.
    /// </summary>
    public interface ICollectionPageInfo<T> : IPageInfo, ICollectionInfo<T>
    {
    }
}
