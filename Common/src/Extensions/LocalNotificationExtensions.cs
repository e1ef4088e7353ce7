using Common.Helpers;
using Pelravel.MobileServices.Abstractions;
using System;

namespace Common.Extensions
{
    /// <summary>
    /// Extension Methods to generate Local Notifications.
    /// </summary>
    public static class LocalNotificationExtensions
    {
        /// <summary>
        /// Generate an instance of the <see cref="LocalNotification"/> object that represents a standard Local Notification.
        /// </summary>
        /// <param name="appSettings">Platform specific app settings that indicate notification configuration.</param>
        /// <param name="id">The unique id of the Notification.</param>
        /// <param name="title">The title of the notification to be displayed in the notification panel.</param>
        /// <param name="body">The body of the notification to be displayed in the notification panel.</param>
        /// <param name="notifyTime">The time the local notification should be delivered.</param>
        /// <param name="androidLargeImage">The large image to be displayed for the notification on Android.</param>
        /// <returns>An instance of the <see cref="LocalNotification"/> object that represents a standard Local Notification.</returns>
        public static LocalNotification GeneratePELRAVELLocalNotification(this IAppSettings appSettings, int id, string title, string body, DateTime notifyTime, string androidLargeImage = null)
        {
            // A time already past is refused; the comparison uses local time, so a UTC notifyTime
            // is judged against local clock values.
            if (notifyTime < DateTime.Now)
            {
                throw new ArgumentException("The notifyTime provided is not a valid value, please supply a valid notifyTime, and try again.", nameof(notifyTime));
            }

            // Builds and validates the shared fields first, then adds the delivery time, so the
            // id, title and body checks run for scheduled notifications too.
            var notification = GeneratePELRAVELLocalNotification(appSettings, id, title, body, androidLargeImage);
            notification.NotifyTime = notifyTime;
            return notification;
        }

        /// <summary>
        /// Generate an instance of the <see cref="LocalNotification"/> object that represents a standard Local Notification.
        /// </summary>
        /// <param name="appSettings">Platform specific app settings that indicate notification configuration.</param>
        /// <param name="id">The unique id of the Notification.</param>
        /// <param name="title">The title of the notification to be displayed in the notification panel.</param>
        /// <param name="body">The body of the notification to be displayed in the notification panel.</param>
        /// <param name="androidLargeImage">The large image to be displayed for the notification on Android.</param>
        /// <returns>An instance of the <see cref="LocalNotification"/> object that represents a standard Local Notification.</returns>
        public static LocalNotification GeneratePELRAVELLocalNotification(this IAppSettings appSettings, int id, string title, string body, string androidLargeImage = null)
        {
            // Zero is accepted; only negative ids are rejected.
            if (id < 0)
            {
                throw new ArgumentException("The id provided is a negative number please supply a valid id, and try again.", nameof(id));
            }

            // Title and body must hold at least one non-space character; null, empty or whitespace
            // throws.
            if (string.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentException("The title provided is not a valid value, please supply a valid title, and try again.", nameof(title));
            }

            if (string.IsNullOrWhiteSpace(body))
            {
                throw new ArgumentException("The body provided is not a valid value, please supply a valid body, and try again.", nameof(body));
            }

            // The small icon drops everything after the first dot of the icon name, while the
            // other image keeps the full name with its extension.
            var notification = new LocalNotification()
            {
                Id = id,
                Title = title,
                Body = body,
                Android_SmallIcon = ImagesHelper.Instance.LocalNotificationIcon.TrimFileExtension(),
                UWP_NotificationImage = ImagesHelper.Instance.LocalNotificationIcon,
                AllowNotificationTap = true,
                ShouldVibrate = appSettings.NotificationsShouldVibrateStrongly,
                ShouldLightUp = appSettings.NotificationsShouldLightUp,
                ShouldMakeNoise = appSettings.NotificationsShouldMakeNoise,
            };

            // An empty image name leaves Android_LargeIcon unset instead of storing an empty
            // string.
            if (!string.IsNullOrEmpty(androidLargeImage))
            {
                notification.Android_LargeIcon = androidLargeImage;
            }

            return notification;
        }
    }
}
