using System.Threading.Tasks;
using Common.Database;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    public class StartTests : PhoneTests
    {
        /// <summary>
        /// Sign-in leads to the menu's home page, the seeded technician's appointments synced into
        /// the company database and listed by day; tapping one opens it with its order.
        /// </summary>
        [Fact]
        public async Task StartSignsInAndShowsTheTechniciansAppointments()
        {
            var phone = SignIn();
            Assert.Contains("My Appointments", phone.Render());

            var appointments = await DM.CDB.Table<Models.Appointment>().ToListAsync();
            Assert.Contains(appointments, a => a.AppointmentNumber == "A-1" && a.AssignedTechId == 5);
            Assert.DoesNotContain(appointments, a => a.AssignedTechId != 5);

            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
        }
    }
}
