// Stand-in for Mono.Android's Android.App: only the members the parts call. The alarm and notification
// managers keep what they are given (the device's alarms and its notification shade), and a pending
// intent sent delivers its broadcast to the receiver the intent names.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        FragmentManager fragmentManager;

        /// <summary>The intent that started the activity; the app head's launcher intent by default.</summary>
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);

        /// <summary>True for the first activity of its task, which the stand-in's one activity is.</summary>
        public bool IsTaskRoot { get; set; } = true;

        public bool IsFinishing { get; private set; }

        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }

        public Android.Views.IWindowManager WindowManager { get; } = new WindowManagerImplementation();

        /// <summary>The view that has the focus in the activity's content, if any.</summary>
        public Android.Views.View CurrentFocus => Content?.FindFocus();

        /// <summary>The activity's content view.</summary>
        public Android.Views.ViewGroup Content { get; set; }

        public FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);

        public void Finish()
        {
            IsFinishing = true;
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        /// <summary>An intent of a scheme the activity declares (IntentFilter) reaches it as a new intent; false for any other.</summary>
        internal bool Receive(Intent intent)
        {
            var scheme = intent?.Data?.ToString().Split(':')[0];
            if (!GetType().GetCustomAttributes(typeof(IntentFilterAttribute), true).Cast<IntentFilterAttribute>().Any(x => string.Equals(x.DataScheme, scheme, StringComparison.OrdinalIgnoreCase)))
                return false;
            OnNewIntent(intent);
            return true;
        }

        class WindowManagerImplementation : Java.Lang.Object, Android.Views.IWindowManager
        {
            public Android.Views.Display DefaultDisplay { get; } = new Android.Views.Display();
        }
    }

    public class Application : ContextWrapper
    {
        static readonly Lazy<Application> context = new Lazy<Application>(() => new Application());

        /// <summary>The process's application context; one for the whole run.</summary>
        public static Context Context => context.Value;
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
    }

    public class AlarmManager : Java.Lang.Object
    {
        public class Alarm
        {
            public AlarmType Type { get; set; }

            public long TriggerAtMillis { get; set; }

            public PendingIntent Operation { get; set; }
        }

        /// <summary>The alarms set and not yet cancelled (the device side reads and fires them).</summary>
        public IList<Alarm> Alarms { get; } = new List<Alarm>();

        /// <summary>An alarm for an equal pending intent is replaced.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Cancel(operation);
            Alarms.Add(new Alarm { Type = type, TriggerAtMillis = triggerAtMillis, Operation = operation });
        }

        public void Cancel(PendingIntent operation)
        {
            foreach (var alarm in Alarms.Where(a => a.Operation.Matches(operation)).ToList())
                Alarms.Remove(alarm);
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x8000000,
        CancelCurrent = 0x10000000,
    }

    public class PendingIntent : Java.Lang.Object
    {
        readonly Context context;
        readonly int requestCode;
        readonly bool isBroadcast;

        PendingIntent(Context context, int requestCode, Intent intent, bool isBroadcast)
        {
            this.context = context;
            this.requestCode = requestCode;
            Intent = intent;
            this.isBroadcast = isBroadcast;
        }

        /// <summary>The intent it will send (stand-in only).</summary>
        public Intent Intent { get; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(context, requestCode, intent, true);

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent(context, requestCode, intent, false);

        /// <summary>Android tells pending intents apart by request code, action and target, not by extras.</summary>
        internal bool Matches(PendingIntent other)
            => other.requestCode == requestCode && other.isBroadcast == isBroadcast && other.Intent.Action == Intent.Action
               && other.Intent.ComponentType == Intent.ComponentType;

        /// <summary>A broadcast reaches a new instance of the receiver its intent names; an activity is started.</summary>
        public void Send()
        {
            if (isBroadcast && Intent.ComponentType != null)
                ((BroadcastReceiver)Activator.CreateInstance(Intent.ComponentType)).OnReceive(context, Intent);
            else if (!isBroadcast)
                context.StartActivity(Intent);
        }
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
        readonly Context context;
        readonly List<Intent> intents = new List<Intent>();

        TaskStackBuilder(Context context)
        {
            this.context = context;
        }

        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder(context);

        public TaskStackBuilder AddNextIntent(Intent nextIntent)
        {
            intents.Add(nextIntent);
            return this;
        }

        /// <summary>The top of the stack is the activity that a send shows.</summary>
        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags)
            => PendingIntent.GetActivity(context, requestCode, intents.Last(), flags);
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
    }

    public enum NotificationVisibility
    {
        Public = 1,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public NotificationVisibility LockscreenVisibility { get; set; }
    }

    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";
        public const string ExtraBigText = "android.bigText";

        public Bundle Extras { get; } = new Bundle();

        public string ChannelId { get; set; }

        public int Icon { get; set; }

        public string Category { get; set; }

        public int Priority { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public long[] Vibrate { get; set; }

        public int LedARGB { get; set; }

        public int LedOnMS { get; set; }

        public int LedOffMS { get; set; }

        public Android.Net.Uri Sound { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly Dictionary<int, Notification> shown = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            if (!channels.ContainsKey(channel.Id))
                channels[channel.Id] = channel;
        }

        /// <summary>A notification with the same id replaces the one shown.</summary>
        public void Notify(int id, Notification notification)
        {
            lock (shown)
                shown[id] = notification;
        }

        public void Cancel(int id)
        {
            lock (shown)
                shown.Remove(id);
        }

        /// <summary>The notifications in the shade, by id (stand-in only); the phone's screen shows them.</summary>
        public IReadOnlyDictionary<int, Notification> Shown
        {
            get
            {
                lock (shown)
                    return new Dictionary<int, Notification>(shown);
            }
        }
    }

    /// <summary>A window shown over the activity. Dismissing or cancelling it tells the fragment that showed
    /// it and the DismissEvent handlers.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        /// <summary>The dialogs on screen, oldest first: what the device shows over the activity.</summary>
        public static IList<Dialog> Showing { get; } = new List<Dialog>();

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public string Title { get; private set; }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public bool CanceledOnTouchOutside { get; private set; }

        public Android.Views.View ContentView { get; set; }

        internal IDialogInterfaceOnDismissListener Listener { get; set; }

        public event EventHandler DismissEvent;

        public void SetTitle(string title)
        {
            Title = title;
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
            CanceledOnTouchOutside = cancel;
        }

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            Showing.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Showing.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
            Listener?.OnDismiss(this);
        }

        public void Cancel()
        {
            (Listener as IDialogInterfaceOnCancelListener)?.OnCancel(this);
            Dismiss();
        }

        public T FindViewById<T>(int id) where T : Android.Views.View => ContentView?.FindViewById<T>(id);
    }

    /// <summary>A dialog with a title, a message or view and up to three buttons; a button click runs its
    /// handler and dismisses the dialog.</summary>
    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<DialogButtonType, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons
            = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();
        readonly Dictionary<int, Android.Widget.Button> shownButtons = new Dictionary<int, Android.Widget.Button>();

        public AlertDialog(Context context) : base(context)
        {
        }

        /// <summary>The items of a list dialog; a tap on one runs ItemsHandler with its position.</summary>
        public string[] Items { get; internal set; }

        internal EventHandler<DialogClickEventArgs> ItemsHandler { get; set; }

        /// <summary>The buttons exist once the dialog is shown, as on Android.</summary>
        public override void Show()
        {
            foreach (var button in buttons)
            {
                var view = new Android.Widget.Button(Context) { Text = button.Value.Text };
                var which = button.Key;
                view.Click += (sender, e) =>
                {
                    button.Value.Handler?.Invoke(this, new DialogClickEventArgs((int)which));
                    Dismiss();
                };
                shownButtons[(int)which] = view;
            }
            base.Show();
        }

        public Android.Widget.Button GetButton(int whichButton) => shownButtons.TryGetValue(whichButton, out var button) ? button : null;

        public void ClickItem(int which)
        {
            ItemsHandler?.Invoke(this, new DialogClickEventArgs(which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context)
            {
                dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                dialog.SetTitle(title);
                return this;
            }

            public Builder SetView(Android.Views.View view)
            {
                dialog.ContentView = view;
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Items = items;
                dialog.ItemsHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, text, handler);

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Positive, Android.Resource.String.Text(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, text, handler);

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Negative, Android.Resource.String.Text(textId), handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(DialogButtonType.Neutral, text, handler);

            Builder SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons[which] = (text, handler);
                return this;
            }

            public AlertDialog Create() => dialog;
        }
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
        public Activity Activity { get; internal set; }
    }

    /// <summary>Shows the dialog its OnCreateDialog builds; the dialog's cancel and dismiss come back to it.</summary>
    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager?.Activity;
            Dialog = OnCreateDialog(null);
            Dialog.Listener = this;
            Dialog.Show();
        }

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }
    }

    public class Instrumentation : Java.Lang.Object
    {
        protected Instrumentation(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>Declares the intents an activity takes: those of its actions, categories and address scheme.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }
    }

    /// <summary>Declares an activity to Android; the one marked MainLauncher is the one the launcher starts.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }
}
