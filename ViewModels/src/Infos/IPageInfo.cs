namespace ViewModels.Infos
{
    /// <summary>
    /// An interface for a generic page's info.
    /// </summary>
    public interface IPageInfo : IViewInfo
    {
    }
}
