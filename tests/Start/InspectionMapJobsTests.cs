using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.Database;
using Common.Models;
using Forms.Helpers;
using Xunit;
using Models = Common.Models.Generated;
using ServerHost = Server.ServerHost;

namespace ServicePro.Tests.Start
{
    /// <summary>The order's Bulk Inspect tab, which the seed's technician role grants once roles and rights are on.</summary>
    public class BulkInspectJobsTests : PhoneTests
    {
        protected override string Seed => ServerHost.DefaultSeed().Replace(
            "\"UseRolesAndRightsConfiguration\", \"Value\": \"false\"", "\"UseRolesAndRightsConfiguration\", \"Value\": \"true\"");

        /// <summary>
        /// FAIL on a batch of three asks how it splits between fail and pass, records both readings
        /// on the order and opens the inspection its condition names, on a new line of the repair item.
        /// </summary>
        [Fact]
        public async Task FailSplitsTheBatchAndOpensTheInspection()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Bulk  Inspect");
            DoAndWaitFor(phone, "tap Bulk  Inspect", "Rooftop unit 1");
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Ellipsis, "Choose An Action");
            DoAndWaitFor(phone, "tap Fail", "FAIL: 3");
            phone.Do("type FAIL: 3 1");
            phone.Do("type PASS: 0 2");
            DoAndWaitFor(phone, "tap Ok", "Begin");

            async Task<double?> Reading(int meterTypeId) => (await DM.CDB.QueryAsync<Models.EquipmentMeterReading>(
                "SELECT r.* FROM EquipmentMeterReading r INNER JOIN EquipmentMeter m ON m.Id = r.MeterId WHERE m.EquipmentId = 1 AND m.MeterTypeId = ? AND r.OrderId = 1",
                meterTypeId)).Single().Reading;
            Assert.Equal((1.0, 2.0), ((await Reading(501)).Value, (await Reading(500)).Value));
            Assert.Single(await DM.CDB.Table<Models.OrderLine>().Where(x => x.InspectionId == 1 && x.RepairItemId == 1).ToListAsync());
        }
    }

    /// <summary>My Map of a company that shows it, its orders placed.</summary>
    public class MapLayerJobsTests : PhoneTests
    {
        protected override string Seed
        {
            get
            {
                var seed = JsonNode.Parse(ServerHost.DefaultSeed());
                seed["Sets"]["Options"].AsArray().Add(new JsonObject { ["Id"] = 592, ["OptionNumber"] = "MobileMapEnabled", ["Value"] = "true" });
                foreach (var order in seed["Sets"]["Order"].AsArray())
                {
                    order["Latitude"] = 39.78;
                    order["Longitude"] = -89.65;
                }
                return seed.ToJsonString();
            }
        }

        /// <summary>
        /// A status change logs where the phone is; after a sync has sent it up, My Map pins it on the
        /// status-change layer, and its Map Settings toggle hides the layer again. The phone asked for
        /// the location as it started.
        /// </summary>
        [Fact]
        public async Task AStatusChangeIsPinnedUntilItsLayerIsTurnedOff()
        {
            var phone = SignIn();
            phone.Do("position 39.79,-89.64");
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Work started", "Work completed");
            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            DoAndWaitFor(phone, "tap My Map", "(pin: Status Changes -");

            DoAndWaitFor(phone, "tap Settings", "Status Changes");
            phone.Do("tap " + Regex.Match(phone.Render(), @"\[(\d+)\] \[x\] Status Changes").Groups[1].Value);
            // The setting is saved on the app's own time; the map reloads its layers as it shows again.
            for (var i = 0; i < 100 && (await DM.CDB.Table<MapSettings>().FirstAsync()).isAppointmentStatusChangesVisible; i++)
                await Task.Delay(100);
            DoAndWaitFor(phone, "back", "(pin: 1001 - Rooftop unit not cooling)");
            Assert.DoesNotContain("(pin: Status Changes -", phone.Render());
        }
    }
}
