using ViewModels.Infos;
using System.Windows.Input;

namespace ViewModels
{
    /// <summary>
    /// Interface for the PageViewModel class.
    /// </summary>
    public interface IPageViewModel : IViewModel
    {
        /// <summary>
        /// True while the is in the process of appearing.
        /// </summary>
        bool IsViewAppearing { get; }
        /// <summary>
        /// True while the page is in the process of disappearing.
        /// </summary>
        bool IsViewDisappearing { get; }
        /// <summary>
        /// True whil ethe page is being backed out of.
        /// </summary>
        bool IsBackPressed { get; }
        /// <summary>
        /// True while is loading.
        /// </summary>
        bool IsLoading { get; }
        /// <summary>
        /// Gets the info of this page.
        /// </summary>
        /// <returns>The info for this page.</returns>
        object GetPageInfo();
        /// <summary>
        /// Gets the info of this page.
        /// </summary>
        /// <returns>The info for this page.</returns>
        TResultInfo GetPageInfo<TResultInfo>() where TResultInfo : IPageInfo;
        /// <summary>
        /// The cancel command for this page view model.
        /// </summary>
        ICommand CancelCommand { get; }
    }

    /// <summary>
    /// Interface for the PageViewModel generic class.
    /// </summary>
    public interface IPageViewModel<TInfo> : IPageViewModel, IViewModel<TInfo> where TInfo : IPageInfo
    {
    }
}
