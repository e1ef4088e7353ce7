using System.Threading.Tasks;
using ViewModels.Infos;

namespace ViewModels
{
    public interface IAsyncPageViewModel : IPageViewModel, IViewModel, IAsyncViewModel
    {
        bool ShowRefreshIndicator { get; }

        /// <summary>
        ///     Method to reload the data of the page.
        /// </summary>
        /// <param name="isPullToRefresh">If the reload was done via a pull to refresh</param>
        /// <returns></returns>
        Task Reload(bool isPullToRefresh = false);

        /// <summary>
        /// Reload can tell a pull-to-refresh apart from other reloads.
        /// </summary>
        Task LoadDataLive();
    }

    /// <summary>
    /// An asynchronous page view model of a specific Info type.
    /// </summary>
    public interface IAsyncPageViewModel<TInfo> : IAsyncPageViewModel, IPageViewModel<TInfo> where TInfo : IPageInfo
    {
    }
}
