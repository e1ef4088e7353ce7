/*
 * Page navigation over IPage instances, with the modal and normal stacks exposed read-only. Pages
 * are pushed either by type alone or as a given instance, and each push yields a TViewModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    public interface INavigator
    {
        IReadOnlyList<IPage> ModalStack { get; }

        IReadOnlyList<IPage> NavigationStack { get; }

        void InsertBefore(IPage insert, IPage before);

        /// <summary>
        /// Type-only overload: the caller names the page type, and the call returns the TViewModel
        /// it placed before the given page.
        /// </summary>
        TViewModel InsertBefore<TViewModel>(IPage before)
                where TViewModel : class, IPage;

        void Remove<TViewModel>(TViewModel remove)
            where TViewModel : class, IPage;

        /// <summary>
        /// Pops yield the IPage as a Task result; animation is on unless false is passed.
        /// </summary>
        Task<IPage> PopAsync(bool animated = true);

        Task<IPage> PopModalAsync(bool animated = true);

        Task PopToRootAsync(bool animated = true);

        Task<TViewModel> PushAsync<TViewModel>(
            bool animated = true)
                where TViewModel : class, IPage;

        Task<TViewModel> PushAsync<TViewModel>(TViewModel viewModel, bool animated = true) where TViewModel : class, IPage;
        /// <summary>
        /// Modal pushes go to ModalStack, kept apart from NavigationStack, and are undone with
        /// PopModalAsync.
        /// </summary>
        Task<TViewModel> PushModalAsync<TViewModel>(bool animated = true)
                    where TViewModel : class, IPage;
        Task<TViewModel> PushModalAsync<TViewModel>(TViewModel viewModel, bool animated = true) 
            where TViewModel : class, IPage;
    }
}
