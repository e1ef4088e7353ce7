using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Common.Database;
using Forms.Helpers;
using Launcher;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>
    /// Jobs done through the phone's own controls and apps: the order header's call, map and
    /// navigation, a punch clock's technicians, a labour line's hours and a repair item's warranty.
    /// </summary>
    public class PhoneJobsTests : PhoneTests
    {
        static Phone OpenAppointment()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Gate code");
            return phone;
        }

        /// <summary>Waits, as a user does, until the app has saved (it saves off the main thread).</summary>
        static async Task Until(Phone phone, Func<Task<bool>> saved)
        {
            for (var tries = 0; tries < 60 && !await saved(); tries++)
                await Task.Delay(500);
            Assert.True(await saved(), phone.Render());
        }

        /// <summary>The site's phone number in the order header dials it.</summary>
        [Fact]
        public void TheOrderHeaderCallsTheSite()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap 555-0100", "(dialed: 555-0100)");
        }

        /// <summary>The header's location image offers the site's address or position; the one chosen opens in a map.</summary>
        [Fact]
        public void TheOrderHeaderMapsTheSite()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap location.png", "Site Address: 1 Market St, Springfield, IL 62701");
            DoAndWaitFor(phone, "tap Site Address", "(opened in the browser: geo:0,0?q=1+Market+St%2C+Springfield%2C+IL+62701)");
        }

        /// <summary>The header's compass starts the navigation app at the site's position.</summary>
        [Fact]
        public void TheOrderHeaderNavigatesToTheSite()
        {
            Android.App.Application.Context.PackageManager.InstalledPackages.Add("com.brimeto.fsm.navigation.pelravel");
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Compass, $"(app started: com.brimeto.fsm.navigation.pelravel android.intent.action.MAIN latitude={39.7817} longitude={-89.6501})");
        }

        /// <summary>A punch clock's Service Technicians add button lists the technicians not on it; the one picked joins it.</summary>
        [Fact]
        public async Task APunchClockTakesAnotherTechnician()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Punch Clocks", "Search");
            DoAndWaitFor(phone, "tap Add", "Start Timer");
            DoAndWaitFor(phone, "tap " + FontIconHelper.Instance.Add, "T100 Tech Two");
            Assert.DoesNotContain("Tech One", phone.Render());
            phone.Do("tap Tech Two");
            phone.Do("back");

            await Until(phone, async () => (await DM.CDB.Table<Common.Models.PunchClockTechEntry>().ToListAsync()).Any(entry => entry.ServiceTechId == 100));
            Assert.True(phone.WaitFor("T100 Tech Two", TimeSpan.FromSeconds(30)), phone.Render());
        }

        /// <summary>A labour line's Total Hours shows as the duration picker shows it and takes the hours typed.</summary>
        [Fact]
        public async Task ALabourLinesHoursAreTyped()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Labor", "Tech One - Segment");
            DoAndWaitFor(phone, "tap Tech One - Segment", "Total Hours: <1h 30m>");
            phone.Do("type Total Hours 2h 15m");

            await Until(phone, async () => (await DM.CDB.GetByIdAsync<Models.ActualTime>(1)).TotalHours == 2.25);
        }

        /// <summary>A repair item's warranty coverage, which the company lets technicians edit, is switched on and kept.</summary>
        [Fact]
        public async Task ARepairItemsWarrantyCoverageIsSwitchedOn()
        {
            var phone = OpenAppointment();
            DoAndWaitFor(phone, "tap Repair Items", "CMP-3T Rooftop unit 1 EQ-1");
            DoAndWaitFor(phone, "tap Rooftop unit 1", "[off] Warranty Labor Coverage");
            var coverage = Regex.Match(phone.Render(), @"\[(\d+)\] \[off\] Warranty Labor Coverage").Groups[1].Value;
            DoAndWaitFor(phone, "tap " + coverage, "[on] Warranty Labor Coverage");

            await Until(phone, async () => (await DM.CDB.GetByIdAsync<Models.RepairItem>(1)).WarrantyLaborCoverage == true);
        }
    }
}
