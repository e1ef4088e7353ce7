using System.Collections.Generic;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;

namespace Forms
{
    /// <summary>
    /// Navigation on the page in front: Xamarin.Forms' navigation plus pushes that go modal while
    /// a modal is showing, and pushes of a view model's page.
    /// </summary>
    public interface IFormsNavigator
    {
        bool ShowingModal { get; }
        Page CurrentPage { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        void RemovePage(Page page);
        void InsertPageBefore(Page page, Page before);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PushPageAsync(Page page, bool animated = false);
        Task PushPageAsync(Page page, bool shouldWrapNavigation, bool animated, bool forceModal = false);
        Task PushAsync<TViewModel>(TViewModel vm) where TViewModel : IPageViewModel;
        Task<Page> PopPageAsync(bool animated = false);
        Task PushModalAsync<TViewModel>(TViewModel vm) where TViewModel : IPageViewModel;
    }
}
