/*
 * Contract for a service that is initialized with a native object, shows dialogs while completing
 * a bool task source, and hides or dismisses them, tracking whether one is showing.
 */
using System.Threading.Tasks;
using Pelravel.CustomForms.Dialogs;

namespace Pelravel.CustomForms.Helpers
{
    public interface IDialogService
    {
        void Initalize(object nativeHook);
        bool IsShowing { get; set; }
        void Show<T>(T pelravelDialog, TaskCompletionSource<bool> tcs) where T : class, IPelravelDialog;
        void Show<T>(T pelravelDialog, TaskCompletionSource<bool> tcs, bool pushOnMainUIThread) where T : class, IPelravelDialog;
        void Hide<T>(T dialog) where T : class, IPelravelDialog;
        void Dismiss(bool isCancel);
    }
}
