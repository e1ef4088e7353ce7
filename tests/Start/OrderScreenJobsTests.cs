using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.Database;
using Common.WebService;
using Forms.Helpers;
using Launcher;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>The order's screens: task lines, parts, the wrap-up, the appointment switcher, new components.</summary>
    public class OrderScreenJobsTests : PhoneTests
    {
        static Phone OpenAppointment(string appointment, string text)
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Appointment: " + appointment, text);
            return phone;
        }

        /// <summary>Waits (up to ten seconds) until the condition holds; the app saves and sends on its own time.</summary>
        static async Task<bool> Eventually(Func<Task<bool>> condition)
        {
            for (var tries = 0; tries < 50; tries++, await Task.Delay(200))
                if (await condition())
                    return true;
            return false;
        }

        /// <summary>Back on an appointment's order page returns to My Appointments, and the app runs on.</summary>
        [Fact]
        public void BackFromTheOrderPageReturnsToMyAppointments()
        {
            var phone = OpenAppointment("A-2", "Check alarm");
            DoAndWaitFor(phone, "back", "== My Appointments ==");
            Assert.False(phone.Closed);
        }

        /// <summary>A task line whose task carries a checklist opens with it, and the checklist opens from there.</summary>
        [Fact]
        public void ATaskLineOpensWithItsChecklist()
        {
            var phone = OpenAppointment("A-3", "Order Info");
            DoAndWaitFor(phone, "tap Tasks", "1 x Quarterly maintenance");
            DoAndWaitFor(phone, "tap 1 x Quarterly maintenance", "Required: No");
            DoAndWaitFor(phone, "tap Maintenance checklist", "Begin");
            Assert.Contains("Inspection Name Maintenance checklist", phone.Render());
        }

        /// <summary>A part picked from the van is listed on the Inventory tab as the picker closes.</summary>
        [Fact]
        public void APartIsListedRightAfterItIsAdded()
        {
            var phone = OpenAppointment("A-1", "Gate code");
            DoAndWaitFor(phone, "tap Inventory", "2 x FLT-20");
            DoAndWaitFor(phone, "tap Add", "Available: 24");
            phone.Do("tap FLT-20");
            DoAndWaitFor(phone, "back", "1 x FLT-20");
        }

        /// <summary>Cancel on the wrap-up goes back to the appointment, its status unchanged.</summary>
        [Fact]
        public async Task TheWrapUpsCancelKeepsTheStatus()
        {
            var phone = OpenAppointment("A-1", "Gate code");
            DoAndWaitFor(phone, "tap Work started", "Work completed");
            DoAndWaitFor(phone, "tap Work completed", "Customer signature");
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Cancel, "Gate code");
            Assert.DoesNotContain("Customer signature", phone.Render());
            Assert.Equal(5, (await DM.CDB.GetByIdAsync<Models.Appointment>(1)).AppointmentStatusId);
        }

        /// <summary>An order with two open appointments switches between them.</summary>
        [Fact]
        public void TheAppointmentSwitcherMovesToTheOrdersOtherAppointment()
        {
            var phone = OpenAppointment("A-3", "Appointments: <First visit>");
            DoAndWaitFor(phone, "tap >", "Appointments: <Second visit>");
            Assert.Contains("A-6", phone.Render());
        }

        /// <summary>
        /// A component's equipment number and verified serial, typed on the new equipment's page, are
        /// stored with it as it becomes a repair item.
        /// </summary>
        [Fact]
        public async Task AComponentsTypedFieldsAreStored()
        {
            var phone = OpenAppointment("A-1", "Gate code");
            DoAndWaitFor(phone, "tap Repair Items", "Rooftop unit 1");
            DoAndWaitFor(phone, "tap Rooftop unit 1", "Components");
            DoAndWaitFor(phone, "tap " + Regex.Match(phone.Render(), @"Components\s+\[(\d+)\] \(").Groups[1].Value, "Air filter 20x20");
            DoAndWaitFor(phone, "tap Air filter 20x20", "Save Repair Item");
            phone.Do("type Equipment Number EQ-1-C1");
            // The field saves once the typing rests, before the user goes on to the serial.
            Assert.True(await Eventually(async () => (await DM.CDB.Table<Models.Equipment>().Where(x => x.ParentEquipmentId == 1).FirstOrDefaultAsync())?.EquipmentNumber == "EQ-1-C1"));
            DoAndWaitFor(phone, "type Serial FS-501", "Please verify serial number");
            DoAndWaitFor(phone, "tap check.png", "Would you like to create it?");
            phone.Do("tap Yes");
            DoAndWaitFor(phone, "tap Save Repair Item", "into a Repair Item?");
            DoAndWaitFor(phone, "tap Ok", "Saving Repair Item.");
            phone.Do("tap Ok"); // answered, the helper takes the next repair item (it is one for the whole app)

            var component = await DM.CDB.Table<Models.Equipment>().Where(x => x.ParentEquipmentId == 1).FirstAsync();
            Assert.Equal(("EQ-1-C1", "FS-501"), (component.EquipmentNumber, component.Serial));
        }
    }

    /// <summary>With the tech tracker on, a second appointment set en route puts the first on hold.</summary>
    public class TechTrackerOrderScreenJobsTests : PhoneTests
    {
        protected override string Seed => global::Server.ServerHost.DefaultSeed().Replace(
            "\"Options\": [", "\"Options\": [ { \"Id\": 401, \"OptionNumber\": \"TechTrackerEnabled\", \"Value\": \"true\" },");

        [Fact]
        public async Task AnEnRouteAppointmentGoesOnHoldWhenAnotherGoesEnRoute()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Appointment: A-3", "Appointments: <First visit>");
            DoAndWaitFor(phone, "tap En route", "Arrived");
            DoAndWaitFor(phone, "tap >", "Appointments: <Second visit>");
            DoAndWaitFor(phone, "tap En route", "Arrived");

            Assert.Equal(400, (await DM.CDB.GetByIdAsync<Models.Appointment>(3)).AppointmentStatusId);
            for (var tries = 0; tries < 50 && (await RENTADEXService.Instance.GetAllFromServer<Models.Appointment>(nameof(Models.Appointment), null)).Single(a => a.Id == 3).AppointmentStatusId != 400; tries++)
                await Task.Delay(200);
            Assert.Equal(400, (await RENTADEXService.Instance.GetAllFromServer<Models.Appointment>(nameof(Models.Appointment), null)).Single(a => a.Id == 3).AppointmentStatusId);
        }
    }
}
