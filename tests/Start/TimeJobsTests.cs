using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.WebService;
using Launcher;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>The technician's time on an appointment: labour, punch clocks and the order's tasks.</summary>
    public class TimeJobsTests : PhoneTests
    {
        static void Type(Phone phone, string field, DateTime time) => phone.Do($"type {field} {time.ToString(CultureInfo.CurrentCulture)}");

        /// <summary>Waits, as a user does, until what was entered has been saved (the app saves off the main thread).</summary>
        static async Task Until(Phone phone, Func<Task<bool>> saved)
        {
            for (var tries = 0; tries < 60; tries++, await Task.Delay(500))
                if (await saved())
                    return;
            Assert.Fail(phone.Render());
        }

        static async Task<Models.ActualTime> NewLabour() => (await DM.CDB.Table<Models.ActualTime>().ToListAsync()).Single(x => x.Id < 0);

        /// <summary>
        /// Labour added on the appointment's Labor tab: an end before the start and a cleared end are
        /// refused with the app's messages; the entry is listed with its type, kept in the company
        /// database and sent up on the next sync.
        /// </summary>
        [Fact]
        public async Task LabourIsAddedListedStoredAndSynced()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            // The seeded labour, in the device's time format.
            var pattern = Pelravel.MobileServices.CrossGlobalization.Current.ShortTimePattern;
            DoAndWaitFor(phone, "tap Labor", DateTime.Today.AddHours(13).ToString(pattern) + "-" + DateTime.Today.AddHours(14.5).ToString(pattern));
            DoAndWaitFor(phone, "tap Add", "End Time");

            var start = DateTime.Today.AddHours(9);
            Type(phone, "Start Time", start);
            await Until(phone, async () => (await NewLabour()).StartDateTime == start.ToUniversalTime());
            Type(phone, "End Time", start.AddHours(-1));
            Assert.True(phone.WaitFor("End time cannot be earlier than start time!", TimeSpan.FromSeconds(30)), phone.Render());
            phone.Do("tap Ok");
            // The refused end goes back to the start.
            await Until(phone, async () => (await NewLabour()).EndDateTime == start.ToUniversalTime());
            phone.Do("type Labor  Type Overtime");
            await Until(phone, async () => (await NewLabour()).LaborTypeId == 2);
            Type(phone, "End Time", start.AddHours(1.5));
            await Until(phone, async () => (await NewLabour()).TotalHours == 1.5);
            // A cleared end is refused with the app's message and put back.
            phone.Do("type End Time");
            Assert.True(phone.WaitFor("The End Time is a required value", TimeSpan.FromSeconds(30)), phone.Render());
            phone.Do("tap Ok");
            await Until(phone, async () => (await NewLabour()).EndDateTime == start.AddHours(1.5).ToUniversalTime());

            DoAndWaitFor(phone, "back", start.ToString(pattern) + "-" + start.AddHours(1.5).ToString(pattern) + " - 1h 30m Overtime");
            var stored = await NewLabour();
            Assert.Equal((5, 2, 1.5, start.AddHours(1.5).ToUniversalTime()), (stored.ServiceTechId, stored.LaborTypeId, stored.TotalHours, stored.EndDateTime));

            phone.Do("tap menu");
            phone.Do("tap Tap To Sync");
            await Until(phone, async () => (await RENTADEXService.Instance.GetAllFilteredFromServer<Models.ActualTime>("ServiceTechId eq 5 and LaborTypeId eq 2"))
                .Any(x => x.TotalHours == 1.5 && x.StartDateTime == start.ToUniversalTime()));
        }

        /// <summary>Labour deleted on the server is deleted on the phone by the next sync.</summary>
        [Fact]
        public async Task LabourDeletedOnTheServerIsDeletedOnThePhoneBySync()
        {
            var phone = SignIn();
            Assert.False((await DM.CDB.GetByIdAsync<Models.ActualTime>(1)).IsDeleted);
            using (var request = new RENTADEXRequest("ActualTime/1"))
                Assert.Equal(1, (await RENTADEXService.Instance.RENTADEXDelete<int>(request)).Data.Results);

            phone.Do("tap menu");
            phone.Do("tap Tap To Sync");
            await Until(phone, async () => (await DM.CDB.GetByIdAsync<Models.ActualTime>(1)).IsDeleted);
        }

        /// <summary>
        /// Labour on the repair item whose order line a payment line takes (the back office billed
        /// it) is not deleted from the repair item's Labor section: the app says it is paid.
        /// </summary>
        [Fact]
        public async Task PaidLabourIsNotDeletedFromTheRepairItem()
        {
            var phone = SignIn();
            // The seeded labour, logged to the order's repair item.
            await DM.CDB.ExecuteAsync("UPDATE OrderLine SET RepairItemId = 1 WHERE Id = 2");
            await DM.CDB.InsertAsync(new Models.PaymentLine { Id = 1, PaymentId = 1, OrderLineId = 2 });
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");
            DoAndWaitFor(phone, "tap Rooftop unit 1", "Tech One 1h 30m");
            DoAndWaitFor(phone, "tap Delete", "delete all labor for Tech One");
            DoAndWaitFor(phone, "tap Ok", "has already been paid");

            Assert.NotNull(await DM.CDB.GetByIdAsync<Models.OrderLine>(2));
            Assert.NotNull(await DM.CDB.GetByIdAsync<Models.ActualTime>(1));
        }

        /// <summary>
        /// A punch clock added on the appointment's tab is punched in and out: the clock stops,
        /// its technician's labour is made, and the Punch Clocks menu entry lists it.
        /// </summary>
        [Fact]
        public async Task APunchClockIsPunchedInAndOut()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Punch Clocks", "Search");
            DoAndWaitFor(phone, "tap Add", "Start Timer");
            DoAndWaitFor(phone, "tap Start Timer", "Stop Timer");
            await Task.Delay(1000); // the started time's cell saves once its value rests
            DoAndWaitFor(phone, "tap Stop Timer", "Elapsed Time 00h");

            var clock = (await DM.CDB.Table<Common.Models.PunchClock>().ToListAsync()).Single();
            Assert.True(clock.TimerStopped && !clock.TimerRunning && clock.EndedTime >= clock.StartedTime, phone.Render());
            Assert.Contains(await DM.CDB.Table<Models.ActualTime>().ToListAsync(), x => x.Id < 0 && x.ServiceTechId == 5);

            phone.Do("back");
            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap Punch Clocks", "Order Number: 1001");
        }

        /// <summary>
        /// A task of the order's segment opens from the Tasks tab, shows its status, and the
        /// technician's note on it is stored on its order line.
        /// </summary>
        [Fact]
        public async Task ATaskLineIsOpenedAndItsNoteStored()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Quarterly maintenance", "Order Info");
            DoAndWaitFor(phone, "tap Tasks", "1 x Quarterly maintenance");
            DoAndWaitFor(phone, "tap 1 x Quarterly maintenance", "MAINT - Maintenance");
            Assert.Contains("Order Line Status", phone.Render());

            phone.Do("type Notes Filters swapped");
            await Until(phone, async () => (await DM.CDB.GetByIdAsync<Models.OrderLine>(4)).Notes == "Filters swapped");
        }
    }

    /// <summary>A company that checks the technician's labour for overlaps.</summary>
    public class LabourOverlapJobsTests : PhoneTests
    {
        protected override string Seed => ServerDataJobsTests.WithOptions(global::Server.ServerHost.DefaultSeed(), ("MobileCheckLaborOverlap", "true"));

        /// <summary>
        /// Open labour whose start another entry of the technician took meanwhile (one the back office
        /// entered) opens with its start moved past it, the start it is stored with.
        /// </summary>
        [Fact]
        public async Task OpenLabourWhoseStartWasTakenShowsItsMovedStart()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Labor", "1h 30m Regular time");
            DoAndWaitFor(phone, "tap Add", "End Time");
            var start = (await DM.CDB.Table<Models.ActualTime>().FirstAsync(x => x.Id < 0)).StartDateTime.Value;
            await DM.CDB.ExecuteAsync("INSERT INTO ActualTime (Id, ServiceTechId, ActualOrderLineId, StartDateTime, EndDateTime, IsDeleted) VALUES (900, 5, 2, ?, ?, 0)", start, start.AddHours(1));

            DoAndWaitFor(phone, "back", "0h 00m Regular time");
            DoAndWaitFor(phone, "tap 0h 00m Regular time", "End Time");
            var moved = (await DM.CDB.Table<Models.ActualTime>().FirstAsync(x => x.Id < 0)).StartDateTime.Value;
            Assert.Equal(start.AddMinutes(1), moved);
            Assert.Contains($"Start Time: <{moved.ToLocalTime().ToString(CultureInfo.CurrentCulture)}>", phone.Render());
        }
    }

    /// <summary>A company whose Work started status starts a punch clock; On hold is its hold status.</summary>
    public class StatusPunchClockJobsTests : PhoneTests
    {
        protected override string Seed => ServerDataJobsTests.WithOptions(global::Server.ServerHost.DefaultSeed(),
            ("StartStopPunchClockOnStatusChange", "true"), ("StartPunchClockStatuses", "STARTED"));

        /// <summary>
        /// Work started on the order's second appointment, offline, puts the first, whose clock
        /// runs, on hold: its clock stops, and the alerts of both status changes are shown from the
        /// main thread.
        /// </summary>
        [Fact]
        public async Task StartingAnotherAppointmentPutsTheRunningOneOnHold()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Appointment: A-3", "Appointments: <First visit>");
            foreach (var (status, next) in new[] { ("En route", "Arrived"), ("Arrived", "Work started"), ("Work started", "Work completed") })
                DoAndWaitFor(phone, "tap " + status, next);
            DoAndWaitFor(phone, "tap >", "Appointments: <Second visit>");
            DoAndWaitFor(phone, "tap En route", "Arrived");
            DoAndWaitFor(phone, "tap Arrived", "Work started");

            var offMainThread = new List<bool>();
            MessagingCenter.Subscribe<Page, AlertArguments>(offMainThread, Page.AlertSignalName,
                (page, alert) => { lock (offMainThread) offMainThread.Add(Device.IsInvokeRequired); });
            try
            {
                phone.Do("network off");
                DoAndWaitFor(phone, "tap Work started", "No internet connection");
                phone.Do("tap Ok");
                Assert.True(await ServerDataJobsTests.Eventually(() => Task.FromResult(offMainThread.Count == 2)), phone.Render());
                phone.Do("tap Ok");
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(offMainThread, Page.AlertSignalName);
            }

            Assert.Equal(400, (await DM.CDB.GetByIdAsync<Models.Appointment>(3)).AppointmentStatusId);
            Assert.True((await DM.CDB.Table<Common.Models.PunchClock>().FirstAsync(x => x.AppointmentId == 3)).TimerStopped);
            Assert.Equal(new[] { false, false }, offMainThread);
        }
    }
}
