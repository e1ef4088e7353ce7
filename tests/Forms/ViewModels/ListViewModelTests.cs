/*
 * Seeds a company database with two customers, each with an order and a segment, builds list view
 * models over it, and checks their grouping, order and search. Orders seeds the shared rows and
 * reloads settings. Appointments adds a status and six appointments, then loads the list. The
 * parts test adds order lines and inventory to the same base. The constructor sets the current
 * technician as login would; Dispose puts the previous one back and initializes the settings again
 * with nulls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models.Generated;
using Forms;
using Forms.ViewModels;
using ServicePro.Tests.CommonData;
using ViewModels;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Forms.ViewModels
{
    /// <summary>
    /// The app's list pages over a company database: the technician's appointments grouped by day
    /// (GroupedListViewModel) and an order's parts (ListViewModel), each loaded and searched.
    /// </summary>
    [Collection(nameof(DependencyManager))]
    public class ListViewModelTests : IClassFixture<CompanyDatabase>, IDisposable
    {
        /// <summary>
        /// The technician the appointments are assigned to. One appointment goes to Tech + 1, so
        /// the list is seen to leave it out.
        /// </summary>
        const int Tech = 5;
        readonly CompanyDatabase _databases;
        /// <summary>
        /// Saved so Dispose can restore the app's tech id, which the whole process shares.
        /// </summary>
        readonly int _previousTech;

        public ListViewModelTests(CompanyDatabase databases)
        {
            _databases = databases;
            FormsApp.Start();
            _previousTech = MobileApp.CurrentApp.CurrentTechId;
            // As the login does.
            MobileApp.CurrentApp.CurrentTechId = Tech;
            PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;
        }

        public void Dispose()
        {
            MobileApp.CurrentApp.CurrentTechId = _previousTech;
            SettingsAbstraction.Initialize(null, null);
        }

        /// <summary>
        /// Local midnight plus the given days and hours, turned to UTC. For example, At(1, 9) is
        /// nine tomorrow morning, local time.
        /// </summary>
        static DateTime At(int days, int hour) => DateTime.Today.AddDays(days).AddHours(hour).ToUniversalTime();

        async Task<CompanyConnection> Orders(string name)
        {
            var db = await _databases.Open(name);
            // Order 1 belongs to Acme Foods and order 2 to Blue Lake Clinic, which is what the
            // appointment search matches on. The settings enable the appointment, order, segment
            // and inventory pages.
            await db.InsertAllAsync(new object[]
            {
                new Settings { Id = 1, MobileAppointmentsEnabled = true, MobileOrdersEnabled = true, MobileSegmentsEnabled = true, MobileInventoryEnabled = true },
                new Customer { Id = 1, CustomerNumber = "C100", CustomerName = "Acme Foods" },
                new Customer { Id = 2, CustomerNumber = "C200", CustomerName = "Blue Lake Clinic" },
                new Order { Id = 1, OrderNumber = "1001", CustomerId = 1 },
                new Order { Id = 2, OrderNumber = "1002", CustomerId = 2 },
                new OrderSegment { Id = 1, OrderId = 1, SegmentNumber = "1" },
                new OrderSegment { Id = 2, OrderId = 2, SegmentNumber = "1" },
            });
            await SettingsAbstraction.ReloadSettings();
            return db;
        }

        /// <summary>
        /// Polls every 20 ms until done, or until 5 seconds pass. It asserts nothing itself, so a
        /// timeout shows up in the assert that follows.
        /// </summary>
        static async Task Until(Func<bool> done)
        {
            for (var watch = Stopwatch.StartNew(); !done() && watch.ElapsedMilliseconds < 5000;)
                await Task.Delay(20);
        }

        /// <summary>
        /// Renders each section as its localization key, a colon and its cells' entity ids in
        /// order, for example Tomorrow: 5,2. One equality then covers both the grouping and the
        /// order.
        /// </summary>
        static IEnumerable<string> Sections<TSection>(IEnumerable<TSection> sections) where TSection : ISectionViewModel<ICellViewModel> =>
            sections.Select(s => s.LocalizationKey + ": " + string.Join(",", s.Cast<EntityCellViewModel>().Select(c => c.EntityId)));

        async Task<AppointmentListViewModel> Appointments(string name)
        {
            var db = await Orders(name);
            await db.InsertAsync(new AppointmentStatus { Id = 1, CodeNumber = "DISPATCHED", ShowOnMobile = true, Closed = false });
            // Appointment 4 has no time, and appointment 6 belongs to another technician.
            await db.InsertAllAsync(new[]
            {
                new Appointment { Id = 1, OrderId = 1, AssignedTechId = Tech, AppointmentStatusId = 1, ScheduledDateTime = At(2, 10) },
                new Appointment { Id = 2, OrderId = 2, AssignedTechId = Tech, AppointmentStatusId = 1, ScheduledDateTime = At(1, 9) },
                new Appointment { Id = 3, OrderId = 1, AssignedTechId = Tech, AppointmentStatusId = 1, ScheduledDateTime = At(2, 8) },
                new Appointment { Id = 4, OrderId = 2, AssignedTechId = Tech, AppointmentStatusId = 1 },
                new Appointment { Id = 5, OrderId = 1, AssignedTechId = Tech, AppointmentStatusId = 1, ScheduledDateTime = At(1, 8) },
                new Appointment { Id = 6, OrderId = 1, AssignedTechId = Tech + 1, AppointmentStatusId = 1, ScheduledDateTime = At(1, 7) },
            });
            var list = new AppointmentListViewModel();
            await list.LoadData();
            return list;
        }

        /// <summary>
        /// The technician's appointments come in one section a day, in time order, and those
        /// without a time in an Unscheduled section after all the days.
        /// </summary>
        [Fact]
        public async Task AppointmentsAreGroupedByDayWithTheUnscheduledLast()
        {
            var list = await Appointments("grouped");

            var day = DateTime.Today.AddDays(2).ToString("d");
            // Tomorrow holds 5 (8:00) before 2 (9:00), and the day after holds 3 (8:00) before 1
            // (10:00). Appointment 4 sits in the unscheduled section last, and 6 is left out. Only
            // tomorrow is named in words; the later day shows as its short date in the current
            // culture.
            Assert.Equal(new[] { "Tomorrow: 5,2", day + ": 3,1", LLR.Instance.UnscheduledKey + ": 4" }, Sections(list.Contents));
        }

        /// <summary>
        /// The search shows the sections with the appointments whose text holds it, and clearing
        /// it shows them all again.
        /// </summary>
        [Fact]
        public async Task SearchingAppointmentsKeepsTheMatchesAndClearingShowsAll()
        {
            var list = await Appointments("searched");
            var all = Sections(list.Contents).ToList();

            // Only order 2's appointments match Blue Lake Clinic: 2 tomorrow and 4 unscheduled, so
            // two sections remain. Contents are waited on rather than read at once.
            list.SearchText = "Blue Lake";
            await Until(() => list.Contents.Count == 2);
            Assert.Equal(new[] { "Tomorrow: 2", LLR.Instance.UnscheduledKey + ": 4" }, Sections(list.Contents));

            // Clearing the search is expected to bring back the same three sections, in the same
            // order, as before the search.
            list.SearchText = string.Empty;
            await Until(() => list.Contents.Count == 3);
            Assert.Equal(all, Sections(list.Contents));
        }

        /// <summary>
        /// The parts page lists the order's inventory lines, and the search keeps those whose
        /// text holds it.
        /// </summary>
        [Fact]
        public async Task AnOrdersPartsAreListedAndSearched()
        {
            var db = await Orders("parts");
            await db.InsertAllAsync(new[]
            {
                new OrderLine { Id = 1, OrderSegmentId = 1, LineType = OrderLine.InventoryLineType, InventoryId = 1, ItemNumber = "FLT-20", Description = "Air filter", Quantity = 2 },
                new OrderLine { Id = 2, OrderSegmentId = 1, LineType = OrderLine.InventoryLineType, InventoryId = 2, ItemNumber = "BLT-5", Description = "Fan belt", Quantity = 1 },
                new OrderLine { Id = 3, OrderSegmentId = 1, LineType = OrderLine.TaskLineType, Description = "Inspect" },
                new OrderLine { Id = 4, OrderSegmentId = 2, LineType = OrderLine.InventoryLineType, InventoryId = 1, ItemNumber = "FLT-20", Quantity = 1 },
            });
            await db.InsertAllAsync(new[] { new Inventory { Id = 1, InventoryNumber = "FLT-20" }, new Inventory { Id = 2, InventoryNumber = "BLT-5" } });
            var list = new InventoryLineListViewModel(1);

            await list.LoadData();
            // The ids are sorted first, so the check does not depend on the list's own order.
            Assert.Equal(new[] { 1, 2 }, list.Contents.Cast<EntityCellViewModel>().Select(x => x.EntityId).OrderBy(x => x));

            list.SearchText = "blt";
            await Until(() => list.Contents.Count == 1);
            Assert.Equal(2, list.Contents.Cast<EntityCellViewModel>().Single().EntityId);
        }
    }
}
