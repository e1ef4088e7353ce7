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
            shown[id] = notification;
        }

        public void Cancel(int id)
        {
            shown.Remove(id);
        }

        /// <summary>The notifications in the shade, by id (stand-in only).</summary>
        public IReadOnlyDictionary<int, Notification> Shown => shown;
    }
}
