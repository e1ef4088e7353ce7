/*
 * Android broadcast receiver that turns an alarm back into a notification: OnReceive reads the XML
 * string stored under LocalNotificationKey, deserializes it into a LocalNotification and hands it
 * with the context to LocalNotifier.ShowNativeNotification.
 */
using Android.Content;
using Pelravel.MobileServices.Abstractions;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Receives the alarms that LocalNotifier.ScheduleNotification sets and shows their notification.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Plugin Broadcast Receiver")]
    public class ScheduledAlarmHandler : BroadcastReceiver
    {
        /// <summary>
        /// The scheduling side must store the serialized notification on the intent under this same
        /// key.
        /// </summary>
        public const string LocalNotificationKey = "LocalNotification";

        public override void OnReceive(Context context, Intent intent)
        {
            var notification = DeserializeNotification(intent.GetStringExtra(LocalNotificationKey));

            LocalNotifier.ShowNativeNotification(context, notification);
        }

        private LocalNotification DeserializeNotification(string notificationString)
        {
            var serializer = new XmlSerializer(typeof(LocalNotification));
            // Prohibiting DTDs makes a document with a DOCTYPE throw, and the null resolver keeps
            // the reader from fetching external resources.
            using (var stringReader = new StringReader(notificationString))
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                return (LocalNotification)serializer.Deserialize(xmlReader);
            }
        }
    }
}
