// Stand-in for AndroidX.Core's AndroidX.Core.App: the notification builder fills a Notification, and
// NotificationManagerCompat works on the device's notification manager.
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.App
{
    /// <summary>
    /// Builder writes each setter into one Notification and applies the style only in Build, which
    /// returns that same object on each call. NotificationManagerCompat passes Cancel to the
    /// context's NotificationManager.
    /// </summary>
    public class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityHigh = 1;

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string bigText;

            public BigTextStyle BigText(string cs)
            {
                bigText = cs;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                notification.Extras.PutString(Notification.ExtraBigText, bigText);
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            Style style;
            bool autoCancel;

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Extras.PutString(Notification.ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Extras.PutString(Notification.ExtraText, text);
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.Icon = icon;
                return this;
            }

            /// <summary>
            /// The bitmap is dropped; AndroidX sets it as the large icon.
            /// </summary>
            public Builder SetLargeIcon(Bitmap icon) => this;

            /// <summary>
            /// The value is kept but never written to the Notification; AndroidX sets its
            /// auto-cancel flag.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel)
            {
                this.autoCancel = autoCancel;
                return this;
            }

            public Builder SetCategory(string category)
            {
                notification.Category = category;
                return this;
            }

            public Builder SetPriority(int pri)
            {
                notification.Priority = pri;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                this.style = style;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Notification Build()
            {
                style?.Apply(notification);
                return notification;
            }
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager manager;

        NotificationManagerCompat(NotificationManager manager)
        {
            this.manager = manager;
        }

        public static NotificationManagerCompat From(Context context)
            => new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));

        /// <summary>The stand-in device lets the app post notifications.</summary>
        public bool AreNotificationsEnabled() => true;

        public void Cancel(int id)
        {
            manager.Cancel(id);
        }
    }
}
