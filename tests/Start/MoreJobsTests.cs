using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Common.Database;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xunit;
using ServerHost = Server.ServerHost;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Start
{
    public class MoreJobsTests : PhoneTests
    {
        /// <summary>
        /// An edit the server refuses (the order is not on it) leaves a sync error: the menu gains
        /// its entry, the failure list shows it, and clearing the log empties both.
        /// </summary>
        [Fact]
        public async Task ARefusedChangeShowsUnderSyncErrorsUntilTheLogIsCleared()
        {
            var phone = SignIn();
            await DM.CDB.SaveLocalChangeAsync(new LocalChange(999, nameof(Order), nameof(Order.Description), null, "No such order")
            {
                ValueType = EntityHelpers.GetValueType(nameof(Order), nameof(Order.Description)),
            });

            DoAndWaitFor(phone, "tap menu", "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            Assert.Contains("Sync  Errors - 1", phone.Render());
            while (phone.Render().Contains("There was a problem syncing some of the Order data."))
                phone.Do("tap Ok");
            DoAndWaitFor(phone, "tap Sync  Errors", "Order 999 was not found.");
            DoAndWaitFor(phone, "tap Clear", "Are you sure");
            phone.Do("tap Yes");

            Assert.Equal(0, await DM.CDB.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM SyncError"));
            DoAndWaitFor(phone, "tap menu", "Log Out");
            Assert.DoesNotContain("Sync  Errors", phone.Render());
        }
    }

    /// <summary>A company that opens on the dashboard and shows the technician's map.</summary>
    public class ConfiguredCompanyJobsTests : PhoneTests
    {
        protected override string Seed
        {
            get
            {
                var seed = JsonNode.Parse(ServerHost.DefaultSeed());
                var sets = seed["Sets"];
                var options = sets["Options"].AsArray();
                options.Add(new JsonObject { ["Id"] = 91, ["OptionNumber"] = "MainPageSlotConfiguration", ["Value"] = "4" });
                options.Add(new JsonObject { ["Id"] = 92, ["OptionNumber"] = "MobileMapEnabled", ["Value"] = "true" });
                options.Add(new JsonObject { ["Id"] = 93, ["OptionNumber"] = "MobileAllowEquipmentTransfer", ["Value"] = "true" });
                foreach (var order in sets["Order"].AsArray())
                {
                    order["Latitude"] = 39.78;
                    order["Longitude"] = -89.65;
                }
                // A-2 comes before A-1 today, though stored after it.
                sets["Appointment"].AsArray().Single(x => (int)x["Id"] == 2)["ScheduledDateTime"] = "{today 07:00}";
                return seed.ToJsonString();
            }
        }

        static Launcher.Phone Start() => SignIn("Today's Appointments");

        /// <summary>
        /// A numeric slot configuration opens the dashboard: today's count and the current appointment,
        /// the earliest open one.
        /// </summary>
        [Fact]
        public void ANumericSlotConfigurationOpensTheDashboard()
        {
            var phone = Start();
            var screen = phone.Render();
            Assert.Contains("Current Appointment", screen);
            Assert.Contains(":A-1", screen);
            Assert.Contains($"Scheduled: Today {DateTime.Today.AddHours(7):t}", screen);
            Assert.DoesNotContain("My Appointments", screen);
        }

        /// <summary>My Map pins the technician's appointments of today and tomorrow at their orders.</summary>
        [Fact]
        public async Task MyMapPinsTheTechniciansAppointments()
        {
            var phone = Start();
            // The technician allowed the app their location when the phone asked.
            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
            DoAndWaitFor(phone, "tap menu", "My Map");
            DoAndWaitFor(phone, "tap My Map", "(pin: 1001 - Rooftop unit not cooling)");
            Assert.Contains("(pin: First visit - Quarterly maintenance)", phone.Render());
        }

        /// <summary>
        /// From an order's Repair Items, Add searches the server by serial for equipment at other sites;
        /// transferring the one found moves it to the order's site on the server and in the company database.
        /// </summary>
        [Fact]
        public async Task EquipmentFoundBySerialIsTransferredToTheOrdersSite()
        {
            var phone = Start();
            DoAndWaitFor(phone, "tap menu", "My Appointments");
            DoAndWaitFor(phone, "tap My Appointments", "Freezer alarm");
            DoAndWaitFor(phone, "tap Freezer alarm", "tab Repair Items");
            DoAndWaitFor(phone, "tap Repair Items", "toolbar: Add");
            DoAndWaitFor(phone, "tap Add", "Equipment Search");
            phone.Do("type Serial SN");
            DoAndWaitFor(phone, "tap Equipment Search", "SN-1001");
            DoAndWaitFor(phone, "tap Transfer", "S1 (Acme Main Store). Would you like to transfer this equipment to: S2 (Acme Warehouse)?");
            DoAndWaitFor(phone, "tap Yes", "The Equipment Transfer was completed successfully");
            phone.Do("tap Ok");

            for (var i = 0; i < 60 && (await DM.CDB.GetByIdAsync<Equipment>(1))?.SiteId != 2; i++)
            {
                await Task.Delay(500);
            }
            Assert.Equal(2, (await DM.CDB.GetByIdAsync<Equipment>(1)).SiteId);
            Assert.Equal(2, (await RENTADEXService.Instance.GetEquipmentRecordById(1)).SiteId);
        }
    }
}
