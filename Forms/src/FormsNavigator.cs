using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelravel.CustomForms;
using ViewModels;
using Xamarin.Forms;
using Pelravel.MobileServices.Abstractions;

namespace Forms
{
    /// <summary>
    /// Implementation of <see cref="IFormsNavigator"/> that navigates relative to the current page of the application.
    /// </summary>
    public class FormsNavigator : IFormsNavigator, INavigation
    {
        private static IFormsNavigator _instance;
        private readonly IPage _page;

        /// <summary>
        /// PageResolver is handed over as a delegate rather than a page, so the page can be looked
        /// up when needed instead of fixed when the singleton is created.
        /// </summary>
        public static IFormsNavigator Instance => _instance ?? (_instance = new FormsNavigator(new PageProxy(PageResolver)));

        // get the correct root page from main
        private static Page PageResolver()
        {
            // With a MasterDetailPage as main page, navigation goes through the detail side; the
            // master page is never returned.
            var page = Application.Current.MainPage is MasterDetailPage mdp ? mdp.Detail : Application.Current.MainPage;
            // GetChildPage yields null when a container's CurrentPage is null, so the outer page
            // is used instead.
            return GetChildPage(page) ?? page;
        }

        // strip off the navigation pages so we get the current page and not the main page.
        private static Page GetChildPage(Page currentPage)
        {
            // Recurses through nested containers until it reaches a page that holds no other
            // pages.
            if (!(currentPage is IPageContainer<Page> page)) return currentPage;
            return GetChildPage(page.CurrentPage);
        }

        public FormsNavigator(IPage page)
        {
            _page = page;
        }

        /// <summary>
        /// True only when the modal stack holds at least one page; a null navigation or stack
        /// counts as no modal.
        /// </summary>
        public bool ShowingModal => Navigation?.ModalStack?.Any() == true;

        public Page CurrentPage => PageResolver();

        private INavigation Navigation => _page.Navigation;

        public void RemovePage(Page page)
        {
            Navigation.RemovePage(page);
        }

        public void InsertPageBefore(Page page, Page before)
        {
            Navigation.InsertPageBefore(page, before);
        }

        public Task PushAsync(Page page)
        {
            return Navigation.PushAsync(page);
        }

        /// <summary>
        /// Push the provided page onto a presenting stack. This is useful for pushing pages without caring about how they are being pushed.
        /// </summary>
        public Task PushPageAsync(Page page, bool animated = false)
        {
            return PushPageAsync(page, false, animated, false);
        }

        /// <summary>
        /// Push the provided page onto a presenting stack with or without wrapping with <see cref="NavigationPage"/>.
        /// You should use this only if you need to have control over whether to wrap the page or not
        /// Use the version of this method without the <paramref name="shouldWrapNavigation"/> parameter for all other cases
        /// </summary>
        public Task PushPageAsync(Page page, bool shouldWrapNavigation, bool animated, bool forceModal = false)
        {
            // While a modal is showing, every push goes modal as well, so the new page lands on
            // top of the modal rather than on the stack beneath it.
            var wrapInModal = ShowingModal || forceModal;

            // On UWP and iOS a modal push is always wrapped in a PelravelNavigationPage, even when
            // shouldWrapNavigation is false; elsewhere it is wrapped only on request.
            var pageToShow = (!shouldWrapNavigation && !((Device.RuntimePlatform == "UWP" || Device.RuntimePlatform == "iOS") && wrapInModal)) ? page : new PelravelNavigationPage(page);

            return !wrapInModal ? Navigation.PushAsync(pageToShow, animated) : Navigation.PushModalAsync(pageToShow, animated);
        }

        public Task PushAsync<TViewModel>(TViewModel vm) where TViewModel : IPageViewModel
        {
            return PushAsync(ViewFactory.CreatePage(vm));
        }

        public Task<Page> PopAsync()
        {
            return Navigation.PopAsync();
        }

        public Task<Page> PopPageAsync(bool animated = false)
        {
            // Pops the modal stack whenever one is showing, matching PushPageAsync, which pushes
            // modally in the same case.
            return !ShowingModal ? Navigation.PopAsync(animated) : Navigation.PopModalAsync(animated);
        }

        public Task PopToRootAsync()
        {
            return Navigation.PopToRootAsync();
        }

        public Task PushModalAsync(Page page)
        {
            // Only iOS wraps modal pages here; unlike PushPageAsync, UWP gets the bare page.
            if (!(Device.RuntimePlatform == "iOS")) return Navigation.PushModalAsync(page);

            return Navigation.PushModalAsync(new PelravelNavigationPage(page));
        }

        public Task PushModalAsync<TViewModel>(TViewModel vm) where TViewModel : IPageViewModel
        {
            return PushModalAsync(ViewFactory.CreatePage(vm));
        }

        public Task<Page> PopModalAsync()
        {
            return Navigation.PopModalAsync();
        }

        public Task PushAsync(Page page, bool animated)
        {
            return Navigation.PushAsync(page, animated);
        }

        public Task<Page> PopAsync(bool animated)
        {
            return Navigation.PopAsync(animated);
        }

        public Task PopToRootAsync(bool animated)
        {
            return Navigation.PopToRootAsync(animated);
        }

        public Task PushModalAsync(Page page, bool animated)
        {
            if (!(Device.RuntimePlatform == "iOS")) return Navigation.PushModalAsync(page, animated);

            return Navigation.PushModalAsync(new PelravelNavigationPage(page), animated);
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            return Navigation.PopModalAsync(animated);
        }

        public IReadOnlyList<Page> NavigationStack => Navigation.NavigationStack;
        public IReadOnlyList<Page> ModalStack => Navigation.ModalStack;
    }
}
