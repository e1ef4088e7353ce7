/*
 * Exposes only a read-only ClickedCommand, an ICommand the view can bind to.
 */
using System.Windows.Input;

namespace Forms.ViewModels
{
    public interface IUrlCellViewModel
    {
        ICommand ClickedCommand { get; }
    }
}
