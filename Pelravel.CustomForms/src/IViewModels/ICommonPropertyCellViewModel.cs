/*
 * Values a property cell reads to set its title, required marker, side borders, title wrapping and
 * font, plus the optional cell button. Only ValueCommand can be set.
 */
using System.Windows.Input;

namespace Pelravel.CustomForms.IViewModels
{
    public interface ICommonPropertyCellViewModel
    {
        string Title { get; }
        bool ShowRequired { get; }
        ICommand ValueCommand { get; set; }
        bool IsEnabled { get; }
        bool DisplaySideBorders { get; }
        bool ShouldWordWrapTitle { get; }
        double TextFontSize { get; }
        string TextFontFamily { get; }

        //cell button
        string ButtonText { get; }
        string ButtonImage { get; }
        string ButtonContentColorHex { get; }
        bool DisplayCellButton { get; }
        ICommand CellButtonCommand { get; }
    }
}
