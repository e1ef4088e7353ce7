// Stand-in for AndroidX.Fragment.App: a dialog fragment shows the dialog its OnCreateDialog builds, and the
// dialog's cancel and dismiss come back to the fragment.
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);

        FragmentManager supportFragmentManager;
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        internal Activity Activity { get; }
    }

    public class Fragment : Java.Lang.Object
    {
        public Bundle Arguments { get; set; }

        public FragmentActivity Activity { get; internal set; }
    }

    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// Show builds and shows the dialog at once, ignoring the tag, where AndroidX commits a
        /// fragment transaction and builds the dialog later in the lifecycle.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager?.Activity as FragmentActivity;
            Dialog = OnCreateDialog(null);
            Dialog.Listener = this;
            Dialog.Show();
        }

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
        }

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }
    }
}
