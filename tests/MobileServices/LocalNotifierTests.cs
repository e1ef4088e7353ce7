using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Xunit;

namespace ServicePro.Tests.MobileServices
{
    // The phone's device state is shared with the start tests, which run one after another in this collection.
    [Collection(nameof(Common.Helpers.DependencyManager))]
    public class LocalNotifierTests
    {
        private readonly LocalNotifier _notifier = new LocalNotifier();

        private static AlarmManager Alarms => (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);

        private static NotificationManager Shade => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

        /// <summary>
        /// Alarms are matched by action, "LocalNotifierIntent" plus the id. This yields null once
        /// cancelled and throws if the id was scheduled twice.
        /// </summary>
        private static AlarmManager.Alarm AlarmFor(int id) => Alarms.Alarms.SingleOrDefault(a => a.Operation.Intent.Action == "LocalNotifierIntent" + id);

        [Fact]
        public void ScheduledNotificationIsShownWhenItsAlarmFires()
        {
            // A fixed UTC instant, so the expected epoch milliseconds do not depend on the local
            // time zone.
            var notifyTime = new DateTime(2031, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            _notifier.ScheduleNotification(new LocalNotification { Id = 101, Title = "Appointment", Body = "Pump repair at 9:00", NotifyTime = notifyTime, Android_ChannelId = "Schedule" });

            var alarm = AlarmFor(101);
            Assert.Equal(AlarmType.RtcWakeup, alarm.Type);
            Assert.Equal(new DateTimeOffset(notifyTime).ToUnixTimeMilliseconds(), alarm.TriggerAtMillis);
            // Scheduling alone must not show anything; only the alarm firing does.
            Assert.False(Shade.Shown.ContainsKey(101));

            // Sending the pending intent stands in for the alarm going off.
            alarm.Operation.Send();

            var shown = Shade.Shown[101];
            Assert.Equal("Appointment", shown.Extras.GetString(Notification.ExtraTitle));
            Assert.Equal("Pump repair at 9:00", shown.Extras.GetString(Notification.ExtraText));
            Assert.Equal("Schedule", shown.ChannelId);
            Assert.Equal(Resource.Drawable.android_guy_small, shown.Icon);
        }

        [Fact]
        public void CancelledNotificationLosesItsAlarmAndLeavesTheShade()
        {
            _notifier.ScheduleNotification(new LocalNotification { Id = 103, Title = "t", Body = "b", NotifyTime = DateTime.UtcNow.AddHours(1) });
            // The same id is both scheduled and shown, so cancelling must clear the alarm and the
            // shade entry.
            _notifier.ShowNotification(new LocalNotification { Id = 103, Title = "t", Body = "b" });

            _notifier.CancelNotification(103);

            Assert.Null(AlarmFor(103));
            Assert.False(Shade.Shown.ContainsKey(103));
        }

        [Fact]
        public void NotificationWithoutBodyIsRefused()
        {
            // An empty body counts as missing.
            Assert.Throws<ArgumentException>(() => _notifier.ShowNotification(new LocalNotification { Id = 104, Title = "t", Body = "" }));
        }

        [Theory]
        [InlineData(true, "Arrived", "At the site")]
        [InlineData(false, "Left", "Site left")]
        public void ProximityAlertShowsTheEnterOrExitText(bool entering, string title, string body)
        {
            // Separate ids per case, because device state persists across tests in this
            // collection.
            var id = entering ? 105 : 106;
            _notifier.AddProximityNotification(new ProximityNotification { Id = id, Title = "Site", Body = "Nearby", Latitude = 45.5, Longitude = -73.6, ProximityRadius = 200, EnterTitle = "Arrived", EnterBody = "At the site", ExitTitle = "Left", ExitBody = "Site left" });
            // A second add with the same id must be ignored. Single below would throw on a second
            // alert, and the texts shown come from the first add.
            _notifier.AddProximityNotification(new ProximityNotification { Id = id, Title = "Duplicate", Body = "ignored" });

            var locations = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
            var alert = locations.ProximityAlerts.Single(a => a.Intent.Intent.Action == "LocalProximityIntent" + id);
            Assert.Equal(200f, alert.Radius);
            // The "entering" extra selects the enter or exit texts.
            alert.Intent.Intent.PutExtra("entering", entering);
            alert.Intent.Send();

            var shown = Shade.Shown[id];
            Assert.Equal(title, shown.Extras.GetString(Notification.ExtraTitle));
            Assert.Equal(body, shown.Extras.GetString(Notification.ExtraText));
        }

        [Fact]
        public void EnteringShowsNothingWhenOnlyTheExitIsWatched()
        {
            // Enter detection is off, so an entering event must show nothing even though exit
            // texts exist.
            _notifier.AddProximityNotification(new ProximityNotification { Id = 107, Title = "Site", Body = "Nearby", ProximityRadius = 200, ShouldDetectEnter = false, ExitTitle = "Left", ExitBody = "Site left" });

            var locations = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
            var alert = locations.ProximityAlerts.Single(a => a.Intent.Intent.Action == "LocalProximityIntent107");
            alert.Intent.Intent.PutExtra("entering", true);
            alert.Intent.Send();

            Assert.False(Shade.Shown.ContainsKey(107));
        }
    }
}
