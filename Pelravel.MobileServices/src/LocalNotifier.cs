using System;
using System.IO;
using System.Xml.Serialization;

using Android.App;
using Android.Content;
using Android.Locations;
using AndroidX.Core.App;

using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    public class LocalNotifier : ILocalNotifier
    {
        #region Properties

        #region Public Properties

        public System.Threading.Tasks.Task<bool> CanDisplayLocalNotifications => System.Threading.Tasks.Task.FromResult(NotificationManagerCompat.From(Application.Context).AreNotificationsEnabled());

        #endregion

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Cancels the alarm for the timed notification with the given Id.
        /// </summary>
        /// <param name="id">The unique notification Id for a notification.</param>
        public void CancelNotification(int id)
        {
            // Get the pending intent for the notification
            Intent alarmIntent = CreateTimedIntent(id);
            // Request code 0 and the action from CreateTimedIntent must match
            // ScheduleNotification, so the alarm for this id is the one found; Android does not
            // compare extras when matching intents.
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Application.Context, 0, alarmIntent, PendingIntentFlags.CancelCurrent);

            // Cancel the alarm
            AlarmManager alarmManager = GetAlarmManager();
            alarmManager.Cancel(pendingIntent);

            // Cancel the notification in the Notification Bar
            NotificationManagerCompat compatManager = NotificationManagerCompat.From(Application.Context);
            // Notify used the same id, so this also removes a notification that is already shown.
            compatManager.Cancel(id);
        }

        private static NotificationChannel CreateNotificationChannel(string id, string channelName, NotificationImportance importance)
        {
            NotificationChannel channel = new NotificationChannel(id, channelName, importance)
            {
                LockscreenVisibility = NotificationVisibility.Public
            };

            return channel;
        }

        private static NotificationManager GetNotificationManager(Context context)
        {
            return context.GetSystemService(Context.NotificationService) as NotificationManager;
        }

        /// <summary>
        /// Immediately show a local notification.
        /// </summary>
        /// <param name="context">The current context.</param>
        /// <param name="notification">The notification being displayed.</param>
        public static void ShowNativeNotification(Context context, LocalNotification notification)
        {
            // Get the manager used to display notifications
            NotificationManager manager = GetNotificationManager(context);

            if (LocalNotificationExtensions.IsOreoOrNewer)
            {
                // For O+, create a new notification channel if this channel doesn't already exist
                NotificationChannel channel = CreateNotificationChannel(notification.Android_ChannelId, notification.Android_ChannelId, notification.Android_ShouldDisplayHeadsUp ? NotificationImportance.High : NotificationImportance.Default);
                manager.CreateNotificationChannel(channel);
            }

            // Display the notification manually, using the provided notification and the manager
            manager.Notify(notification.Id, notification.GenerateNativeNotification(context));
        }
        public void ShowNotification(LocalNotification notification)
        {
            ShowNativeNotification(Application.Context, notification);
        }

        /// <summary>
        /// Schedule a notification to be shown at a later time.  This works even if the app is asleep or has been killed.
        /// </summary>
        /// <param name="notification">The notification to display at the scheduled time.</param>
        public void ScheduleNotification(LocalNotification notification)
        {
            Intent alarmIntent = CreateTimedIntent(notification.Id);

            // Serialize the notification to an Xml String and set that as an intent extra
            // This will be deserialized by the ScheduledAlarmHandler
            string serializedNotification = SerializeNotification(notification);
            alarmIntent.PutExtra("LocalNotification", serializedNotification);

            // UpdateCurrent means rescheduling the same id keeps one pending intent and replaces
            // its serialized notification.
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Application.Context, 0, alarmIntent, PendingIntentFlags.UpdateCurrent);

            // Get the notification's notify time in milliseconds.
            long notifyTimeMilliseconds = NotifyTimeInMilliseconds(notification.NotifyTime);

            // Use the AlarmManager to set the specified pending intent at the requested notify time
            AlarmManager alarmManager = GetAlarmManager();

            // RtcWakeup takes wall-clock milliseconds since the Unix epoch in UTC and wakes the
            // device; on newer Android versions Set may fire inexactly.
            alarmManager.Set(AlarmType.RtcWakeup, notifyTimeMilliseconds, pendingIntent);
        }
        public void AddProximityNotification(ProximityNotification notification)
        {
            // A duplicate id is ignored, so a second call cannot replace an alert that is already
            // registered.
            if (ProximityDetectionHandler.NotificationIds.Contains(notification.Id))
            {
                return;
            }

            ProximityDetectionHandler.NotificationIds.Add(notification.Id);

            Intent alarmIntent = CreateProximityIntent(notification.Id);

            // Serialize the notification to an Xml String and set that as an intent extra
            string serializedNotification = SerializeNotification(notification);
            alarmIntent.PutExtra("ProximityNotification", serializedNotification);

            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Application.Context, 0, alarmIntent, PendingIntentFlags.CancelCurrent);

            LocationManager locationManager = GetLocationManager();

            // Expiration -1 keeps the alert until it is removed. The radius is in meters.
            locationManager.AddProximityAlert(notification.Latitude, notification.Longitude, (float)notification.ProximityRadius, -1, pendingIntent);
        }

        public static Intent GetLauncherActivity()
        {
            string packageName = Application.Context.PackageName;
            // Returns null when the package has no launcher activity.
            return Application.Context.PackageManager.GetLaunchIntentForPackage(packageName);
        }
        #endregion

        #region Private Methods

        private Intent CreateTimedIntent(int id)
        {
            // Request code is always 0, so the id in the action is what keeps one notification's
            // pending intent apart from another's.
            return new Intent(Application.Context, typeof(ScheduledAlarmHandler)).SetAction("LocalNotifierIntent" + id);
        }

        private Intent CreateProximityIntent(int id)
        {
            return new Intent(Application.Context, typeof(ProximityDetectionHandler)).SetAction("LocalProximityIntent" + id);
        }

        private AlarmManager GetAlarmManager()
        {
            return Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
        }

        private LocationManager GetLocationManager()
        {
            return Application.Context.GetSystemService(Context.LocationService) as LocationManager;
        }

        private string SerializeNotification(LocalNotification notification)
        {
            // The runtime type is used so that subclass fields, such as those of
            // ProximityNotification, are written too.
            XmlSerializer xmlSerializer = new XmlSerializer(notification.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, notification);
                return textWriter.ToString();
            }
        }

        private long NotifyTimeInMilliseconds(DateTime notifyTime)
        {
            // A DateTime of kind Unspecified is treated as local time here.
            DateTime dt = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
            // This is 62,135,596,800 seconds. For example, 1970-01-02 00:00 UTC gives 86,400,000
            // ms. Times before 1970 fall below DateTime.MinValue and throw from AddSeconds.
            double totalSeconds = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;
            return dt.AddSeconds(-totalSeconds).Ticks / TimeSpan.TicksPerMillisecond;
        }

        #endregion

        #endregion
    }
}
