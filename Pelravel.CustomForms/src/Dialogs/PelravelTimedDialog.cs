namespace Pelravel.CustomForms.Dialogs
{
    /// <summary>
    /// Dialog that counts down MillisecondsBeforeClose and then closes itself.
    /// </summary>
    public class PelravelTimedDialog : PelravelDialogBase
    {
        public PelravelTimedDialog(int millisecondsBeforeClose, string title, bool enablePostiveButton = false, bool enableNegativeButton = false)
        {
            MillisecondsBeforeClose = millisecondsBeforeClose;
            Title = title;
            EnablePostiveButton = enablePostiveButton;
            EnableNegativeButton = enableNegativeButton;
        }
    }
}
