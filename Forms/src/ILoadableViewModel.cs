namespace Forms
{
    /// <summary>
    /// A view model that shows a status line while it loads.
    /// </summary>
    public interface ILoadableViewModel
    {
        string StatusText { get; set; }
    }
}
