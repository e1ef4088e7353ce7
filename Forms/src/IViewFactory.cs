using ViewModels;
using Xamarin.Forms;

namespace Forms
{
    /// <summary>
    /// Maps page view models to their pages and builds a page bound to its view model.
    /// </summary>
    public interface IViewFactory
    {
        void Register<TViewModel, TView>()
            where TViewModel : class, IPageViewModel
            where TView : Page;

        Page Resolve<TViewModel>() where TViewModel : class, IPageViewModel;

        Page Resolve<TViewModel>(out TViewModel viewModel) where TViewModel : class, IPageViewModel;

        Page Resolve<TViewModel>(TViewModel viewModel) where TViewModel : class, IPageViewModel;
    }
}
