/*
 * Exposes settable button view models and an OnButtonPressed method that takes one of them and
 * returns a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.ViewModels
{
    public interface ICellButtonCollectionViewModel
    {
        IEnumerable<CellButtonViewModel> ButtonViewModels { get; set; }

        Task OnButtonPressed(CellButtonViewModel cbvm);
    }
}
