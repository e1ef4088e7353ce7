using System.Threading.Tasks;
using System.Windows.Input;
using Pelravel.CustomForms.Helpers;
using Pelravel.Localization.Interfaces;

namespace Pelravel.CustomForms.Dialogs
{
    /// <summary>
    /// What the four dialogs share: the IPelravelDialog settings, and showing through the platform's
    /// IDialogService, whose task ends true when the dialog is confirmed and false when cancelled.
    /// </summary>
    public abstract class PelravelDialogBase : IPelravelDialog
    {
        public string Title { get; set; }

        public bool IsCancelable { get; set; }

        public bool IsCancelableOnOutsideTouch { get; set; }

        public int MillisecondsBeforeClose { get; set; }

        public IViewLocalization Localization { get; set; }

        public string Body { get; set; }

        public bool IsAnimated { get; set; }

        public bool EnablePostiveButton { get; set; }

        public ICommand PositiveButtonCommand { get; set; }

        public bool EnableNegativeButton { get; set; }

        public ICommand NegativeButtonCommand { get; set; }

        public Task Show(bool runOnMainUi = false)
        {
            return ShowAndWait(runOnMainUi);
        }

        public Task Hide()
        {
            DialogHelper.Instance.Hide(this);
            return Task.CompletedTask;
        }

        protected Task<bool> ShowAndWait(bool runOnMainUi)
        {
            var tcs = new TaskCompletionSource<bool>();
            DialogHelper.Instance.Show(this, tcs, runOnMainUi);
            return tcs.Task;
        }
    }
}
