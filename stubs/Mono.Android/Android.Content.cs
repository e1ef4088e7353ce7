// Stand-in for Mono.Android's Android.Content: only the members the parts call. Contexts share one
// device: its system services, package manager and resources; intents carry their data for real.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly PackageManager packageManager = new PackageManager();
        static readonly Resources resources = new Resources();
        static string packageName;

        /// <summary>The app's package name (its manifest's); the app head or the device side sets it.</summary>
        public string PackageName
        {
            get => packageName;
            set => packageName = value;
        }

        public PackageManager PackageManager => packageManager;

        public Resources Resources => resources;

        /// <summary>One instance of each system service for the whole device.</summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        AlarmService => new Android.App.AlarmManager(),
                        LocationService => new Android.Locations.LocationManager(),
                        NotificationService => new Android.App.NotificationManager(),
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        _ => null,
                    };
                    services[name] = service;
                }
                return service;
            }
        }

        static readonly ConcurrentQueue<Intent> started = new ConcurrentQueue<Intent>();

        /// <summary>The activities asked for, oldest first, save those that came back to the app (stand-in only):
        /// the phone's screen tells of them.</summary>
        public static IReadOnlyCollection<Intent> Started => started;

        /// <summary>
        /// An app on the device opens what is sent to its address (the payment partner's app); an
        /// address of a scheme this activity declares comes back to it as a new intent. The stand-in
        /// has no other apps or screens to show: any other request is kept.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            if (Android.App.PaymentPartnerApp.Open(this, intent) || !((this as Android.App.Activity)?.Receive(intent) ?? false))
                started.Enqueue(intent);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        ResetTaskIfNeeded = 0x200000,
        NewTask = 0x10000000,
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionDefault = "android.intent.action.VIEW";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type)
        {
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }

        public string DataString => Data?.ToString();

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public ICollection<string> Categories => categories;

        public ComponentName Component { get; private set; }

        /// <summary>The managed class an explicit intent names (stand-in only).</summary>
        public Type ComponentType { get; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public bool HasCategory(string category) => categories.Contains(category);

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var value) ? value as string : null;

        public bool GetBooleanExtra(string name, bool defaultValue) => extras.TryGetValue(name, out var value) && value is bool b ? b : defaultValue;

        /// <summary>What the intent asks for, as the device tells of it: its target, action, data, type and extras.</summary>
        public override string ToString() => string.Join(" ", new object[] { Component?.PackageName, Action, Data, Type }.Where(part => part != null)
            .Concat(extras.Select(extra => $"{extra.Key}={extra.Value}")));

        /// <summary>The device's system apps handle every settings and view action.</summary>
        public ComponentName ResolveActivity(PackageManager pm) => Component ?? new ComponentName("android", Action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public string Label { get; set; }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>The button (a DialogButtonType) or the list position clicked.</summary>
        public int Which { get; }
    }

    public abstract class ContentResolver : Java.Lang.Object
    {
        public const string SchemeContent = "content";
    }
}
