/*
 * Handles proximity broadcasts whose intent carries an XML-serialized ProximityNotification and an
 * enter-or-exit flag. OnReceive deserializes the notification, swaps in the enter or exit title
 * and body according to the flag and the notification's detection settings, and hands the result
 * to LocalNotifier for display. The shared NotificationIds list is not used by this code.
 */
using Android.Content;
using Pelravel.MobileServices.Abstractions;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Pelravel.MobileServices
{
    [BroadcastReceiver(Enabled = true, Label = "Proximity Local Notifications Plugin Broadcast Receiver")]
    public class ProximityDetectionHandler : BroadcastReceiver
    {
        /// <summary>
        /// Intent extra key under which the serialized notification XML is read.
        /// </summary>
        public const string LocalNotificationKey = "ProximityNotification";

        /// <summary>
        /// This static list is shared across the process.
        /// </summary>
        public static List<int> NotificationIds = new List<int>();

        public override void OnReceive(Context context, Intent intent)
        {
            var notificationString = intent.GetStringExtra(LocalNotificationKey);
            // A missing "entering" extra counts as an exit event.
            var entering = intent.GetBooleanExtra("entering", false);
            var notification = DeserializeNotification(notificationString);

            // When entering but enter detection is off, no notification is shown;
            // the exit branch handles only exit events.
            if (entering && notification.ShouldDetectEnter)
            {
                // Enter-specific text overrides the default title and body only when it is
                // non-empty.
                if (!string.IsNullOrEmpty(notification.EnterTitle))
                {
                    notification.Title = notification.EnterTitle;
                }

                if (!string.IsNullOrEmpty(notification.EnterBody))
                {
                    notification.Body = notification.EnterBody;
                }

                LocalNotifier.ShowNativeNotification(context, notification);
            }
            else if (!entering && notification.ShouldDetectExit)
            {

                // Mirrors the enter branch: exit text replaces Title or Body only when non-empty;
                // otherwise the default text is shown.
                if (!string.IsNullOrEmpty(notification.ExitTitle))
                {
                    notification.Title = notification.ExitTitle;
                }

                if (!string.IsNullOrEmpty(notification.ExitBody))
                {
                    notification.Body = notification.ExitBody;
                }

                LocalNotifier.ShowNativeNotification(context, notification);
            }
        }

        /// <summary>
        /// Creates a new serializer on each call and reads through an XmlReader that prohibits DTDs
        /// and has no resolver, so input containing a DTD raises an XmlException instead of being
        /// expanded.
        /// </summary>
        private ProximityNotification DeserializeNotification(string notificationString)
        {
            var serializer = new XmlSerializer(typeof(ProximityNotification));
            using (var stringReader = new StringReader(notificationString))
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                // Malformed XML makes Deserialize throw, so OnReceive shows nothing for that
                // broadcast.
                return (ProximityNotification)serializer.Deserialize(xmlReader);
            }
        }
    }
}
