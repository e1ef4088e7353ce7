/*
 * Drives the settings page's developer and tester tools through the app as a phone runs it,
 * against the in-process server, whose seed carries one extra label. Most tests begin with
 * SignInToSettings, which sets two settings before the app starts, signs in in developer mode and
 * opens Settings. Each test then taps and types through the screens and checks what the screen,
 * the local database or the server holds. Eventually polls checks whose answer comes only after a
 * background save, sync or redraw.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Models = Common.Models.Generated;
using Common.WebService;
using Launcher;
using Pelravel.MobileServices;
using Xunit;
using ServerHost = Server.ServerHost;

namespace ServicePro.Tests.Start
{
    /// <summary>
    /// The settings' developer and tester jobs, each from the start, on a device where developer and
    /// tester mode were turned on before.
    /// </summary>
    public class SettingsJobsTests : PhoneTests
    {
        /// <summary>
        /// Returns with the phone on the settings page; waiting for "Tester  Mode" means that entry
        /// is on screen before the test's first tap.
        /// </summary>
        static Phone SignInToSettings()
        {
            // The object is discarded and only setting the two properties matters; this runs
            // before the app starts, so the app starts with both already set.
            new AppSettings { DisplayAdditionalSettingsOptions = true, TesterMode = true };
            var phone = SignInInDeveloperMode();
            DoAndWaitFor(phone, "tap menu", "Settings");
            DoAndWaitFor(phone, "tap Settings", "Tester  Mode");
            return phone;
        }

        /// <summary>The shipped seed with a second label beside Order's.</summary>
        protected override string Seed
        {
            get
            {
                // The shipped seed is parsed again on each read, so no two reads share a changed
                // tree.
                var seed = JsonNode.Parse(ServerHost.DefaultSeed());
                // A label for company 1 in en-us whose key is Customer and whose shown value is
                // Client; the label editor search test looks for it by that key.
                seed["Sets"]["LocalizedLanguage"].AsArray().Add(new JsonObject { ["Id"] = 2, ["CompanyId"] = 1, ["Culture"] = "en-us", ["Name"] = "Customer", ["Value"] = "Client" });
                return seed.ToJsonString();
            }
        }

        /// <summary>True once the check holds.</summary>
        static async Task<bool> Eventually(Func<Task<bool>> check)
        {
            // Calls the check up to 100 times, 100 ms apart (about ten seconds), then once more
            // for the result. For example, a check that first holds on its third call ends the
            // loop after two delays and is called a fourth time to return true.
            for (var i = 0; i < 100 && !await check(); i++)
                await Task.Delay(100);
            return await check();
        }

        [Fact]
        public async Task ALabelRenamedInDeveloperModeReachesTheServer()
        {
            var phone = SignInToSettings();
            DoAndWaitFor(phone, "tap Edit Label", "Key: Developer Mode");
            phone.Do("type New Value: Dev Mode");
            DoAndWaitFor(phone, "tap Save", "Dev Mode");

            DoAndWaitFor(phone, "tap menu", "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            // The rename reaches the server as exactly one row that keeps the key in Name and the
            // new text in Value; the local row, found by the server's Id, holds the same text.
            var label = Assert.Single(await RENTADEXService.Instance.GetAllFilteredFromServer<Models.LocalizedLanguage>("Value eq 'Dev Mode'"));
            Assert.Equal("Developer Mode", label.Name);
            Assert.NotNull(await DM.CDB.Table<Models.LocalizedLanguage>().FirstOrDefaultAsync(x => x.Id == label.Id && x.Value == "Dev Mode"));
        }

        [Fact]
        public async Task TheLabelEditorsSearchListsTheLabelsWhoseKeyItFinds()
        {
            var phone = SignInToSettings();
            DoAndWaitFor(phone, "tap Label  Editor", "Work order");
            Assert.Contains("Client", phone.Render());

            // The list filters after typing, so the test waits for Work order to leave; Client
            // stays because its key is Customer.
            phone.Do("type Search for text to change. customer");
            Assert.True(await Eventually(() => Task.FromResult(!phone.Render().Contains("Work order"))), phone.Render());
            Assert.Contains("Client", phone.Render());
        }

        [Fact]
        public async Task TheStatusViewerOpensAndADeletedProgressionLeavesItsList()
        {
            var phone = SignInToSettings();
            DoAndWaitFor(phone, "tap Appointment  Status  Viewer", "DISPATCHED");
            Assert.Contains("ACKNOWLEDGED Acknowledged", phone.Render());

            // The first progression, Dispatched to Acknowledged.
            DoAndWaitFor(phone, "tap Delete", "Delete this item?");
            phone.Do("tap Yes");
            // The list redraws some time after the delete, so the row is polled for rather than
            // checked at once; the next progression is still listed.
            Assert.True(await Eventually(() => Task.FromResult(!phone.Render().Contains("ACKNOWLEDGED Acknowledged"))), phone.Render());
            Assert.Contains("ENROUTE En route", phone.Render());
            // The delete also reaches the local database: no progression with status 1 is left
            // there.
            Assert.Null(await DM.CDB.Table<Models.AppointmentStatusProgression>().FirstOrDefaultAsync(x => x.AppointmentStatusId == 1));
        }

        [Fact]
        public void TheRolesViewerOpensOnceRolesAndRightsAreTurnedOnAndTheMenuFollows()
        {
            var phone = SignInToSettings();
            Assert.DoesNotContain("View Current Assigned Roles/Rights", phone.Render());

            // The menu is built again on the rights: new appointments may be added.
            DoAndWaitFor(phone, "tap " + LLR.Instance.RolesRightsConfigSubtitle, "New Appointment");
            // Settings now lists the viewer, which it did not before the toggle.
            DoAndWaitFor(phone, "tap Settings", "View Current Assigned Roles/Rights");
            DoAndWaitFor(phone, "tap View Current Assigned Roles/Rights", "Raw Value: apzz");
            Assert.Contains("Roles and Rights Viewer", phone.Render());

            DoAndWaitFor(phone, "tap menu", "Settings");
            DoAndWaitFor(phone, "tap Settings", "Tester  Mode");
            // A second tap on the same subtitle turns roles and rights off; the rebuilt menu shows
            // Punch Clocks and no longer offers New Appointment.
            DoAndWaitFor(phone, "tap " + LLR.Instance.RolesRightsConfigSubtitle, "Punch Clocks");
            Assert.DoesNotContain("New Appointment", phone.Render());
        }

        /// <summary>
        /// The invalid inspection simulation puts an inspection that cannot sync on two orders; the first's
        /// repair, completed, removes its placeholder attachment and keeps the second's.
        /// </summary>
        [Fact]
        public async Task RepairingOneInvalidInspectionKeepsAnothersAttachment()
        {
            var phone = SignInToSettings();
            void Simulate(string order)
            {
                DoAndWaitFor(phone, "tap Invalid Inspection Simulation", order + ":");
                DoAndWaitFor(phone, "tap " + order + ":", "has been added to the order: " + order);
                phone.Do("tap Ok");
            }
            Simulate("1001");
            // Read between the two simulations, while the only attachment is the first order's;
            // this is how the two attachments are told apart later.
            var repaired = Assert.Single(await DM.CDB.Table<Models.Attachment>().ToListAsync()).Id;
            Simulate("1002");
            var other = (await DM.CDB.Table<Models.Attachment>().ToListAsync()).Single(x => x.Id != repaired).Id;

            DoAndWaitFor(phone, "tap menu", "My Appointments");
            DoAndWaitFor(phone, "tap My Appointments", "Rooftop unit not cooling");
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "tab Inspections");
            DoAndWaitFor(phone, "tap Inspections", "PLEASE FIX THE DATA");
            DoAndWaitFor(phone, "tap INS-1", "(Fix)");
            DoAndWaitFor(phone, "tap Fix", "Repair Data");
            DoAndWaitFor(phone, "tap Repair Data", "(Done)");
            phone.Do("tap Done");
            // The repair removes the attachment in the background, so it is polled for; the second
            // order's attachment must still be there afterwards.
            Assert.True(await Eventually(async () => await DM.CDB.Table<Models.Attachment>().CountAsync(x => x.Id == repaired) == 0), phone.Render());
            Assert.Equal(1, await DM.CDB.Table<Models.Attachment>().CountAsync(x => x.Id == other));
        }

        [Fact]
        public async Task TheStoredAnalyticsChoiceAppliesAtStart()
        {
            // A new process reports nothing until the choice is applied.
            await CrossAnalytics.Current.SetEnabled(false);
            // Analytics is stored as on while the running process has it off, so only applying the
            // stored choice at start can make the assert hold.
            new AppSettings { UseAnalytics = true };
            SignIn();
            Assert.True(CrossAnalytics.Current.IsEnabled);
        }
    }
}
