/*
 * Turns a LocalNotification into a native Android notification. The main method validates the
 * text, resolves icons by drawable name and attaches a tap action: open an http, https or market
 * URL, resume the current activity, or relaunch the app. On Lollipop and later it adds more
 * options and hands off to SetLightsSoundVibrateOptions, which sets vibration, LED and sound
 * fields after building.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Pelravel.MobileServices.Abstractions;
using Plugin.CurrentActivity;
using System;
using System.Linq;

namespace Pelravel.MobileServices
{
    public static class LocalNotificationExtensions
    {
        private static bool? _isLollipopOrNewer;
        private static bool? _isOreoOrNewer;

        /// <summary>
        /// The ?? assigns the cached field on the first read, so later reads skip the SDK
        /// comparison.
        /// </summary>
        public static bool IsLollipopOrNewer => (bool)(_isLollipopOrNewer ?? (_isLollipopOrNewer = (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)));
        public static bool IsOreoOrNewer => (bool)(_isOreoOrNewer ?? (_isOreoOrNewer = (Build.VERSION.SdkInt >= BuildVersionCodes.O)));

        public static Notification GenerateNativeNotification(this LocalNotification notification, Context context)
        {
            // Title and body are both required; a null or empty value in either throws before
            // anything is built.
            if (string.IsNullOrEmpty(notification.Title) || string.IsNullOrEmpty(notification.Body))
                throw new ArgumentException("One, or more, of the required fields was not usable. Please update the values, and try again.");

            int smallIconResourceId = Resource.Drawable.android_guy_small;

            if (!string.IsNullOrWhiteSpace(notification.Android_SmallIcon))
            {
                // GetResourceId yields 0 when the name is not one of the app's drawables and -1
                // when the lookup throws; both fail the check below and fall back to the default
                // icon.
                smallIconResourceId = GetResourceId(notification.Android_SmallIcon);
                if (smallIconResourceId < 1)
                {
                    // Use the default icon.
                    smallIconResourceId = Resource.Drawable.android_guy_small;
                }
            }

            // Android_ChannelId is passed through unchanged as the notification channel id.
            var builder = new NotificationCompat
                .Builder(context, notification.Android_ChannelId)
                .SetContentTitle(notification.Title)
                .SetContentText(notification.Body)
                .SetSmallIcon(smallIconResourceId)
                .SetAutoCancel(notification.Android_IsAutoCancel);

            // Below Lollipop, none of the large icon, category, big-text style, lights, sound or
            // vibration options are applied.
            if (IsLollipopOrNewer)
            {
                if (!string.IsNullOrWhiteSpace(notification.Android_LargeIcon))
                {
                    var largeIconResourceId = GetResourceId(notification.Android_LargeIcon);
                    if (largeIconResourceId > 0)
                    {
                        // The bitmap is decoded from the given context's resources.
                        builder.SetLargeIcon(BitmapFactory.DecodeResource(context.Resources, largeIconResourceId));
                    }
                }

                if (!string.IsNullOrWhiteSpace(notification.Android_Category))
                {
                    builder.SetCategory(notification.Android_Category);
                }

                // Full final version of the text.
                var style = new NotificationCompat.BigTextStyle();
                builder.SetStyle(style.BigText(notification.Body));
            }

            if (notification.AllowNotificationTap)
            {
                // Tells the notification what to do on a tap.
                PendingIntent resultPendingIntent;
                // A non-blank TapURL takes precedence; otherwise a live current activity is
                // resumed, and with none the app's launch activity is started.
                if (!string.IsNullOrWhiteSpace(notification.TapURL))
                {
                    // Opens a URL.
                    resultPendingIntent = GenerateURLPendingIntent(context, notification.TapURL);
                }
                else
                {
                    // Launch the given app.
                    resultPendingIntent = CrossCurrentActivity.Current.Activity == null
                        ? GenerateLaunchingPendingIntent(context)
                        : GenerateResumingPendingIntent(CrossCurrentActivity.Current.Activity);
                }
                builder.SetContentIntent(resultPendingIntent);
            }

            // Lollipop and later go through SetLightsSoundVibrateOptions, which calls Build
            // itself.
            return IsLollipopOrNewer
                ? SetLightsSoundVibrateOptions(builder, notification)
                : builder.Build();
        }

        private static PendingIntent GenerateResumingPendingIntent(Context context)
        {
            // The intent targets the current activity's own class, so a tap brings that screen
            // back.
            var resultIntent = new Intent(context, context.Class);
            resultIntent.AddFlags(ActivityFlags.ResetTaskIfNeeded);

            // UpdateCurrent reuses any matching PendingIntent with request code 2 and replaces its
            // extras rather than making a new one.
            return PendingIntent.GetActivity(context, 2, resultIntent, PendingIntentFlags.UpdateCurrent);
        }

        private static PendingIntent GenerateLaunchingPendingIntent(Context context)
        {
            // The package's own launch intent starts the app's entry activity; NewTask is needed
            // because it is started from outside an activity.
            var resultIntent = context.PackageManager.GetLaunchIntentForPackage(context.PackageName);
            resultIntent.AddFlags(ActivityFlags.NewTask);

            var stackBuilder = Android.App.TaskStackBuilder.Create(context);
            stackBuilder.AddNextIntent(resultIntent);

            // CancelCurrent drops any existing matching PendingIntent before a fresh one is made;
            // all three builders use request code 2.
            return stackBuilder.GetPendingIntent(2, PendingIntentFlags.CancelCurrent);
        }

        private static PendingIntent GenerateURLPendingIntent(Context context, string url)
        {
            var protocol = url.Split(new[] { "://" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            Intent resultIntent = null;

            switch (protocol?.ToLowerInvariant())
            {
                case "http":
                case "https":
                    {
                        resultIntent = new Intent(Intent.ActionView);
                        resultIntent.SetData(Android.Net.Uri.Parse(url));
                        resultIntent.AddFlags(ActivityFlags.NewTask);
                        break;
                    }
                // market URLs are sent to the package named in the literal, with its URL-handler
                // activity set as the component.
                case "market":
                    {
                        resultIntent = context.PackageManager.GetLaunchIntentForPackage("com.android.vending");
                        var scheme = new ComponentName("com.android.vending", "com.google.android.finsky.activities.LaunchUrlHandlerActivity");
                        resultIntent.SetComponent(scheme);
                        resultIntent.SetData(Android.Net.Uri.Parse(url));
                        break;
                    }
            }

            // Any other protocol falls back to relaunching the app.
            if (resultIntent == null)
                return GenerateLaunchingPendingIntent(context);

            var stackBuilder = Android.App.TaskStackBuilder.Create(context);
            stackBuilder.AddNextIntent(resultIntent);

            return stackBuilder.GetPendingIntent(2, PendingIntentFlags.CancelCurrent);
        }

        private static int GetResourceId(string resName)
        {
            var resId = -1;

            try
            {
                // The name is looked up as a drawable in the application's package. Any
                // exception leaves the result at -1.
                resId = Application.Context.Resources.GetIdentifier(resName, "drawable", Application.Context.PackageName);
            }
            catch (Exception)
            {
                // The name could not be found in the resources; keep the default value.
            }

            return resId;
        }

        /// <summary>
        /// Vibrate, LED and sound are set directly on the built Notification object, so they must
        /// come after Build.
        /// </summary>
        private static Notification SetLightsSoundVibrateOptions(NotificationCompat.Builder builder, global::Pelravel.MobileServices.Abstractions.LocalNotification appNotification)
        {
            var isHeadsUpShowing = false;
            // Heads-up display needs high priority, which has to be on the builder before Build.
            if (appNotification.Android_ShouldDisplayHeadsUp)
            {
                // We have to raise the priority to get the notification banner to show up.
                builder.SetPriority(NotificationCompat.PriorityHigh);
                isHeadsUpShowing = true;
            }

            var notification = builder.Build();

            if (appNotification.ShouldVibrate)
            {
                // The pattern is delay, on, off, on in milliseconds: start at once, vibrate 2000,
                // pause 300, vibrate 2000.
                notification.Vibrate = new long[] { 0, 2000, 300, 2000 };
            }
            else if (isHeadsUpShowing)
            {
                // Without ShouldVibrate, a heads-up still gets a short 100, 150, 100 ms buzz.
                notification.Vibrate = new long[] { 0, 100, 150, 100 };
            }

            if (appNotification.ShouldLightUp)
            {
                // Blueish light will come on during the notification.
                notification.LedARGB = Color.Blue.ToArgb();
                // The LED blinks 1000 ms on and 500 ms off.
                notification.LedOffMS = 500;
                notification.LedOnMS = 1000;
            }

            if (appNotification.ShouldMakeNoise)
            {
                notification.Sound = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            }

            return notification;
        }
    }
}
