using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.WebService;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>The order's tabs that the seeded options show: repair items and the site's history.</summary>
    public class OrderTabJobsTests : PhoneTests
    {
        /// <summary>
        /// The repair items tab lists the order's equipment; adding one picks an inventory item, and the
        /// new equipment's page makes it a repair item on the order.
        /// </summary>
        [Fact]
        public async Task RepairItemsTabListsAndAddsARepairItem()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");

            DoAndWaitFor(phone, "tap Add", "Air filter 20x20");
            DoAndWaitFor(phone, "tap Air filter 20x20", "Save Repair Item");
            DoAndWaitFor(phone, "tap Save Repair Item", "into a Repair Item?");
            DoAndWaitFor(phone, "tap Ok", "Saving Repair Item.");
            phone.Do("tap Ok"); // answered, the helper takes the next repair item (it is one for the whole app)

            var repairItems = await DM.CDB.Table<Models.RepairItem>().Where(x => x.OrderId == 1).ToListAsync();
            Assert.Equal(2, repairItems.Count);
            var added = await DM.CDB.GetByIdAsync<Models.Equipment>(repairItems.Single(x => x.Id < 0).EquipmentId.Value);
            Assert.Equal("FLT-20", added.InventoryNumber);
        }

        /// <summary>
        /// After a sync the history tab lists the site's earlier orders; one opens on its appointments.
        /// </summary>
        [Fact]
        public void HistoryTabListsTheSitesEarlierOrdersAndOpensOne()
        {
            var phone = SignIn();
            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap Quarterly maintenance", "Order Info");
            DoAndWaitFor(phone, "tap History by Site", "Thermostat replaced");
            Assert.DoesNotContain("Freezer alarm", phone.Render());

            DoAndWaitFor(phone, "tap Thermostat replaced", "COMPLETED - Thermostat replaced");
            Assert.Contains("History - 1004", phone.Render());
        }

        /// <summary>
        /// A repair item's page loads its equipment's history from the site's stored orders: one stored
        /// without its repair items (as the history sync stores them), and an earlier order of this
        /// equipment with a part line on no repair item and a labour line without an inspection result.
        /// </summary>
        [Fact]
        public async Task RepairItemPageLoadsTheEquipmentsHistory()
        {
            var phone = SignIn();
            var orders = new[]
            {
                new Models.Order { Id = 90, SiteId = 1, OrderSegment = new Models.OrderSegment[0] },
                new Models.Order
                {
                    Id = 91, SiteId = 1, OrderAttachment = new Models.OrderAttachment[0],
                    RepairItem = new[] { new Models.RepairItem { Id = 91, OrderId = 91, EquipmentId = 1 } },
                    OrderSegment = new[] { new Models.OrderSegment { Id = 91, OrderId = 91, OrderLine = new[]
                    {
                        new Models.OrderLine { Id = 91, LineType = "Inventory" },
                        new Models.OrderLine { Id = 92, LineType = "ServiceTech", RepairItemId = 91, RepairItem = new Models.RepairItem { Id = 91, EquipmentId = 1 } },
                    } } },
                },
            };
            await DM.CDB.InsertAsync(new KeyValueStore { Key = HistoryHelper.GetKey(1), Value = await RENTADEXService.Instance.Serializer.GetBodyStringAsync(orders) });

            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");
            DoAndWaitFor(phone, "tap Rooftop unit 1", "Inspection  Reports");
        }
    }

    /// <summary>
    /// The order's tabs only roles and rights grant (the options never do): the seed's technician role
    /// holds them once the company turns roles and rights on.
    /// </summary>
    public class RolesAndRightsOrderTabJobsTests : PhoneTests
    {
        protected override string Seed => global::Server.ServerHost.DefaultSeed().Replace(
            "\"UseRolesAndRightsConfiguration\", \"Value\": \"false\"", "\"UseRolesAndRightsConfiguration\", \"Value\": \"true\"");

        static Launcher.Phone OpenOrder()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            return phone;
        }

        /// <summary>The repair items tab lists the order's repair items, which the role's repair item right shows.</summary>
        [Fact]
        public void RepairItemsTabListsTheOrdersRepairItems()
        {
            var phone = OpenOrder();
            DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");
        }

        /// <summary>The resources tab lists the order's resource lines and offers adding one.</summary>
        [Fact]
        public void ResourcesTabListsTheOrdersResourceLines()
        {
            var phone = OpenOrder();
            DoAndWaitFor(phone, "tap Resources", "Scissor lift");
            Assert.Contains("LIFT-1", phone.Render());
            Assert.Contains("toolbar: Add", phone.Render());
        }

        /// <summary>The segment tasks tab lists the order's tasks by segment; one opens on its fields.</summary>
        [Fact]
        public void SegmentTasksTabListsAndOpensATask()
        {
            var phone = OpenOrder();
            DoAndWaitFor(phone, "tap Segment  Tasks", "Check refrigerant");
            DoAndWaitFor(phone, "tap Check refrigerant", "Is Completed");
            Assert.Contains("Order Segment 1", phone.Render());
        }

        /// <summary>
        /// The purchase orders tab lists the order's purchase orders; a new one for a chosen vendor gets a
        /// number, takes an item, is completed and goes up on the next sync.
        /// </summary>
        [Fact]
        public async Task PurchaseOrdersTabCreatesAPurchaseOrderThatSyncs()
        {
            var phone = OpenOrder();
            DoAndWaitFor(phone, "tap Purchase  Orders", "PO-5001");
            DoAndWaitFor(phone, "tap Add", "Parts Supply Co");
            DoAndWaitFor(phone, "tap Parts Supply Co", "Complete Purchase Order");
            var number = Regex.Match(phone.Render(), @"Purchase Order Number (1001-\S+)").Groups[1].Value;
            Assert.NotEmpty(number);

            // The items section's add button, on its header.
            var items = new Regex(@"Purchase  Order  Items\s+\[(\d+)\] \(");
            Assert.True(SpinWait.SpinUntil(() => items.IsMatch(phone.Render()), TimeSpan.FromSeconds(30)), phone.Render());
            DoAndWaitFor(phone, "tap " + items.Match(phone.Render()).Groups[1].Value, "Unit Count");
            phone.Do("type Description Capacitor 45uF");
            phone.Do("type Unit Count 2");
            Thread.Sleep(1000); // the fields save once the typing rests
            DoAndWaitFor(phone, "back", "Complete Purchase Order");
            DoAndWaitFor(phone, "tap Complete Purchase Order", "Yes");
            DoAndWaitFor(phone, "tap Yes", number);

            phone.Do("tap menu");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            var sent = await DM.CDB.Table<Models.PurchaseOrder>().Where(x => x.PurchaseOrderNumber == number).FirstAsync();
            Assert.True(sent.Id > 0 && sent.Completed == true && sent.VendorId == 1 && sent.OrderId == 1);
            var item = await DM.CDB.Table<Models.PurchaseOrderItem>().Where(x => x.PurchaseOrderId == sent.Id).FirstAsync();
            Assert.True(item.Id > 0 && item.Description == "Capacitor 45uF" && item.UnitCount == 2);
        }
    }
}
