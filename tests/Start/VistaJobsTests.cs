using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Xunit;
using Models = Common.Models.Generated;
using ServerHost = Server.ServerHost;

namespace ServicePro.Tests.Start
{
    /// <summary>A Vista company's repair items (the Vista seed).</summary>
    public class VistaRepairItemJobsTests : PhoneTests
    {
        protected override string Seed => ServerHost.DefaultSeed("seed-vista.json");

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
    }
}
