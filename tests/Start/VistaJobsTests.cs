using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Common.Database;
using Xunit;
using Models = Common.Models.Generated;
using ServerHost = Server.ServerHost;

namespace ServicePro.Tests.Start
{
    /// <summary>A Vista company (the second seed): its codes come from the Vista code lists.</summary>
    public class VistaJobsTests : PhoneTests
    {
        protected override string Seed => ServerHost.DefaultSeed("seed-vista.json");

        /// <summary>Add lists the resources the Vista codes rate; the one picked goes on the order with its revenue code and cost type.</summary>
        [Fact]
        public async Task AResourceIsAddedToTheOrder()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Resources");
            DoAndWaitFor(phone, "tap Resources", "toolbar: Add");
            DoAndWaitFor(phone, "tap Add", "Generator");
            phone.Do("tap Generator");
            phone.Do("back");
            Models.OrderLine line = null;
            Assert.True(await ServerDataJobsTests.Eventually(async () => (line = await DM.CDB.Table<Models.OrderLine>().FirstOrDefaultAsync(x => x.ResourceId == 2)) != null));
            Assert.Equal((1, 1, 1, "GEN-2"), (line.OrderSegmentId, line.RevenueCodeId, line.SMCostTypeId, line.ItemNumber));
        }

        /// <summary>
        /// The repair items tab lists the order's equipment; Add asks for the serviceable item's
        /// requirements (number, class, type), saves the equipment with them and makes it a repair item.
        /// </summary>
        [Fact]
        public async Task ARepairItemIsAddedWithItsRequirements()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Repair Items");
            DoAndWaitFor(phone, "tap Repair Items", "RTU-1 Rooftop unit 1");
            DoAndWaitFor(phone, "tap Add", "Equipment Class: <>");
            phone.Do("type Equipment Number RTU-9");
            phone.Do("type Equipment Class HVAC units");
            DoAndWaitFor(phone, "type Equipment Type RTU", "(Save Equipment)\n");
            DoAndWaitFor(phone, "tap Save Equipment", "Save Repair Item");
            DoAndWaitFor(phone, "tap Save Repair Item", "into a Repair Item?");
            DoAndWaitFor(phone, "tap Ok", "Saving Repair Item.");
            phone.Do("tap Ok");

            var repairItem = (await DM.CDB.Table<Models.RepairItem>().Where(x => x.OrderId == 1).ToListAsync()).Single(x => x.Id < 0);
            var equipment = await DM.CDB.GetByIdAsync<Models.Equipment>(repairItem.EquipmentId.Value);
            Assert.Equal(("RTU-9", (int?)900, (int?)900, (byte?)1, (int?)1), (equipment.EquipmentNumber, equipment.EquipmentClassId, equipment.EquipmentTypeId, equipment.VistaSMCo, equipment.SiteId));
        }

        /// <summary>Labour added on the order takes the company's labour code, pay type and labour cost type.</summary>
        [Fact]
        public async Task LaborTakesTheCompanysCodes()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Labor");
            DoAndWaitFor(phone, "tap Labor", "toolbar: Add");
            DoAndWaitFor(phone, "tap Add", "Labor  Code: <Repair>");

            var line = await DM.CDB.Table<Models.OrderLine>().FirstAsync(x => x.LineType == "ServiceTech");
            Assert.Equal(((int?)900, (int?)900, (byte?)1), (line.PayTypeId, line.SMCostTypeId, line.VistaSMCo));
        }

        /// <summary>Labour of a technician the phone does not hold opens, its craft picker listing the crafts of no PR company.</summary>
        [Fact]
        public async Task LaborOfATechNotOnThePhoneOpensWithItsCraft()
        {
            var phone = SignIn();
            await DM.CDB.ExecuteAsync("INSERT INTO OrderLine (Id, OrderSegmentId, LineNumber, LineType, ServiceTechId, Description, IsDeleted) VALUES (900, 1, 1, 'ServiceTech', 6, 'Tech Six', 0)");
            await DM.CDB.ExecuteAsync("INSERT INTO ActualTime (Id, ServiceTechId, ActualOrderLineId, StartDateTime, EndDateTime, IsDeleted) VALUES (900, 6, 900, ?, ?, 0)", DateTime.UtcNow.AddHours(-2), DateTime.UtcNow.AddHours(-1));
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Labor");
            DoAndWaitFor(phone, "tap Labor", "Segment:");
            DoAndWaitFor(phone, "tap Segment:", "Description: [Tech Six]");
            Assert.Contains("Craft: <[None]>", phone.Render());
        }

        /// <summary>A part from the technician's van goes on the order with its unit and the material cost type.</summary>
        [Fact]
        public async Task APartTakesTheCompanysCostTypeAndItsUnit()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Inventory");
            DoAndWaitFor(phone, "tap Inventory", "toolbar: Add");
            DoAndWaitFor(phone, "tap Add", "Warehouse: Van 5");
            DoAndWaitFor(phone, "tap FLT-20", "(+)");
            DoAndWaitFor(phone, "back", "1 - Each x FLT-20");

            var line = await DM.CDB.Table<Models.OrderLine>().FirstAsync(x => x.InventoryId == 900);
            Assert.Equal(((int?)901, (int?)900, (int?)900), (line.SMCostTypeId, line.UnitOfMeasureId, line.SourceWarehouseId));
        }

        /// <summary>
        /// New Order on a customer's site asks for the new segment's modifier and call type, then opens
        /// the order, in the technician's service company.
        /// </summary>
        [Fact]
        public async Task ANewOrderAsksForItsSegmentsModifierAndCallType()
        {
            var phone = SignIn();
            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap New Order", "Acme Main Store: S1");
            DoAndWaitFor(phone, "tap Acme Main Store: S1 Acme Foods: C100", "(Use Site Location)");
            DoAndWaitFor(phone, "tap Use Site Location", "Select Modifier");
            DoAndWaitFor(phone, "tap [None]", "Select Segment Call Type");
            DoAndWaitFor(phone, "tap [None]", "New Mobile Order");

            var order = await DM.CDB.Table<Models.Order>().FirstAsync(x => x.Id < 0);
            var segment = await DM.CDB.Table<Models.OrderSegment>().FirstAsync(x => x.OrderId == order.Id);
            Assert.Equal(((byte?)1, (int?)1, (byte?)1, (int?)1), (order.VistaSMCo, order.SiteId, segment.VistaSMCo, segment.OrderSegmentStatusId));
        }
    }

    /// <summary>A Vista company whose order's segment the back office closed; the technician holds the parts' pricing rights.</summary>
    public class ClosedSegmentVistaJobsTests : PhoneTests
    {
        protected override string Seed
        {
            get
            {
                var seed = JsonNode.Parse(ServerHost.DefaultSeed("seed-vista.json"));
                var sets = seed["Sets"];
                foreach (var (id, name) in new[] { (950, "ivvipr"), (951, "ivedpr") })
                {
                    sets["Right"].AsArray().Add(new JsonObject { ["Id"] = id, ["CompanyId"] = 1, ["RightName"] = name, ["IsMobileRight"] = true });
                    sets["RoleRight"].AsArray().Add(new JsonObject { ["Id"] = id, ["CompanyId"] = 1, ["RoleId"] = 1, ["RightId"] = id });
                }
                sets["OrderSegmentStatus"].AsArray().Add(new JsonObject { ["Id"] = 2, ["CodeNumber"] = "CLOSED", ["Value"] = "Closed", ["IsClosedStatus"] = true, ["ShowOnMobile"] = true });
                sets["OrderSegment"][0]["OrderSegmentStatusId"] = 2;
                sets["OrderLine"] = new JsonArray(new JsonObject { ["Id"] = 1, ["OrderSegmentId"] = 1, ["LineNumber"] = 1, ["LineType"] = "Inventory", ["InventoryId"] = 900,
                    ["ItemNumber"] = "FLT-20", ["Description"] = "Air filter 20x20", ["Quantity"] = 2, ["UnitPrice"] = 12.5, ["UnitCost"] = 5.0, ["VistaSMCo"] = 1 });
                return seed.ToJsonString();
            }
        }

        /// <summary>A part line of the closed segment opens read-only, its price and cost as well.</summary>
        [Fact]
        public void APartOfAClosedSegmentOpensReadOnly()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Inventory");
            DoAndWaitFor(phone, "tap Inventory", "2 x FLT-20");
            DoAndWaitFor(phone, "tap FLT-20", "Unit Cost");
            Assert.DoesNotContain("Unit Price: [", phone.Render());
            Assert.DoesNotContain("Unit Cost: [", phone.Render());
            Assert.Contains("- Unit Price 12.5", phone.Render());
        }
    }
}
