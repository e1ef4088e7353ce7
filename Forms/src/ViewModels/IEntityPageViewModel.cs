/*
 * Adds a read-only DisplayOrderHeader and a settable CheckDownTimeText to IPageViewModel.
 */
using ViewModels;

namespace Forms.ViewModels
{
    public interface IEntityPageViewModel : IPageViewModel
    {
        bool DisplayOrderHeader { get; }

        string CheckDownTimeText { get; set; }
    }
}
