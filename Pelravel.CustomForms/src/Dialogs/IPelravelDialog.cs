/*
 * Describes a dialog's title, body, localization, cancel rules, animation, close delay and
 * positive and negative button commands. Show and Hide return tasks, and Show's runOnMainUi
 * defaults to false.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Pelravel.Localization.Interfaces;

namespace Pelravel.CustomForms.Dialogs
{
    public interface IPelravelDialog
    {

        #region Properties

        string Title { get; set; }

        bool IsCancelable { get; set; }

        bool IsCancelableOnOutsideTouch { get; set; }

        int MillisecondsBeforeClose { get; set; }

        IViewLocalization Localization { get; set; }

        string Body { get; set; }

        bool IsAnimated { get; set; }

        bool EnablePostiveButton { get; set; }

        ICommand PositiveButtonCommand { get; set; }

        bool EnableNegativeButton { get; set; }

        ICommand NegativeButtonCommand { get; set; }

        #endregion

        #region Methods

        Task Show(bool runOnMainUi = false);

        Task Hide();

        #endregion

    }
}
