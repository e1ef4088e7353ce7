using System;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.WebService;
using Forms;
using Launcher;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Models = Common.Models.Generated;
using ServerHost = Server.ServerHost;

namespace ServicePro.Tests.Start
{
    /// <summary>The ways in: the sign-in page and its settings, and a second company for the user.</summary>
    public class SignInJobsTests : PhoneTests
    {
        protected override string Seed => TwoCompanies(false);

        /// <summary>
        /// The user also works for Second Co, whose own order and appointment ("Boiler inspection") the
        /// server holds apart; Auth0 on or off.
        /// </summary>
        internal static string TwoCompanies(bool auth0)
        {
            var seed = JsonNode.Parse(ServerHost.DefaultSeed());
            seed["Auth0Enabled"] = auth0;
            var sets = seed["Sets"];
            sets["Company"].AsArray().Add(new JsonObject { ["Id"] = 2, ["CompanyName"] = "Second Co", ["CompanyGUID"] = "6f1c2d3e-0000-4000-8000-000000000002" });
            sets["CompanySystemVersion"].AsArray().Add(new JsonObject { ["Id"] = 2, ["CompanyId"] = 2, ["MajorVersion"] = 10, ["MinorVersion"] = 25, ["ReleaseVersion"] = 0, ["BuildVersion"] = 0 });
            var link = sets["CompanyUser"][0].DeepClone();
            link["Id"] = 2;
            link["CompanyId"] = 2;
            sets["CompanyUser"].AsArray().Add(link);
            var order = sets["Order"].AsArray().First(x => (int)x["Id"] == 1).DeepClone();
            order["OrderNumber"] = "2001";
            order["Description"] = "Boiler inspection";
            var appointment = sets["Appointment"].AsArray().First(x => (int)x["Id"] == 1).DeepClone();
            seed["CompanySets"] = new JsonObject { ["2"] = new JsonObject { ["Order"] = new JsonArray(order), ["Appointment"] = new JsonArray(appointment) } };
            return seed.ToJsonString();
        }

        /// <summary>
        /// Before sign-in, the sign-in page's Settings stores the server's address (five taps on the URL
        /// title unlock developer mode, where it is typed); the sign-in page then signs in there.
        /// </summary>
        [Fact]
        public void AServerUrlStoredInTheSettingsBeforeSignInIsWhereTheUserSignsIn()
        {
            var url = Environment.GetEnvironmentVariable("SERVICEPRO_URL");
            Environment.SetEnvironmentVariable("SERVICEPRO_URL", url + "/elsewhere");
            var phone = new Phone();
            phone.Start();
            Assert.True(phone.WaitFor("the page could not be loaded", TimeSpan.FromSeconds(30)), phone.Render());

            DoAndWaitFor(phone, "tap Settings", "Sync Interval");
            for (var tap = 0; tap < 5; tap++)
                phone.Do("tap URL");
            DoAndWaitFor(phone, "tap Ok", "Sync Interval");
            phone.Do("back");
            DoAndWaitFor(phone, "tap Settings", "Label  Editor");
            var entry = Regex.Match(phone.Render(), @"\[(\d+)\] URL: \[").Groups[1].Value;
            phone.Do($"type {entry} {url}");
            phone.Do("back");

            // In developer mode the sign-in page asks to be prompted.
            Assert.True(phone.WaitFor("prompt=login", TimeSpan.FromSeconds(30)), phone.Render());
            SignInOnPage(phone, "Rooftop unit not cooling");
            Assert.Equal(url, DependencyManager.GetService<IAppSettings>().Url);
        }

        /// <summary>
        /// Switch Company moves the user to their other company: its data shows in place of the first's,
        /// and the app, started again, still holds the sign-in and signs in to that company.
        /// </summary>
        [Fact]
        public void ASwitchToTheOtherCompanyShowsItsDataAndSurvivesARestart()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap menu", "Switch");
            DoAndWaitFor(phone, "tap Switch", "Second Co");
            DoAndWaitFor(phone, "tap Second Co", "Switching companies will delete");
            DoAndWaitFor(phone, "tap Yes", "Boiler inspection");
            Assert.DoesNotContain("Rooftop unit not cooling", phone.Render());
            Assert.True(DependencyManager.GetService<IAppSettings>().IsLoggedIn());

            phone = new Phone();
            phone.Start();
            Assert.True(DependencyManager.GetService<IAppSettings>().IsLoggedIn());
            SignInOnPage(phone, "Boiler inspection");
            Assert.DoesNotContain("Rooftop unit not cooling", phone.Render());
        }

        /// <summary>
        /// Started again with the network gone, the sign-in page offers to go online and going back
        /// works offline on the device's data (the lists offer Go Online): a status set there waits, and
        /// with the network back, Go Online and a sync send it up and bring down an appointment added
        /// on the server meanwhile.
        /// </summary>
        [Fact]
        public async Task OfflineWorkIsSyncedOnceTheAppIsOnlineAgain()
        {
            SignIn();
            var added = await RENTADEXService.Instance.PostItem(nameof(Models.Appointment), JObject.FromObject(new
            {
                AppointmentNumber = "A-7", OrderId = 3, AssignedTechId = 5, AppointmentStatusId = 1, Description = "Boiler leaking", Dispatched = true
            }));
            Assert.True(added.Data.Results > 0);
            var phone = StartAgainOffline();
            Assert.True(MobileApp.CurrentApp.LoggedInOffline);

            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Work started");
            DoAndWaitFor(phone, "tap Work started", "No internet connection");
            phone.Do("tap Ok");
            Assert.Equal(5, (await DM.CDB.GetByIdAsync<Models.Appointment>(1)).AppointmentStatusId);

            phone.Do("network on");
            phone.Do("tap Go Online");
            Assert.True(SpinWait.SpinUntil(() => !MobileApp.CurrentApp.LoggedInOffline, TimeSpan.FromSeconds(30)));
            DoAndWaitFor(phone, "tap menu", "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            var appointments = await RENTADEXService.Instance.GetAllFromServer<Models.Appointment>(nameof(Models.Appointment), null);
            Assert.Equal(5, appointments.Single(a => a.Id == 1).AppointmentStatusId);
            DoAndWaitFor(phone, "tap My Appointments", "Appointment: A-7");
        }

        /// <summary>
        /// Started again offline, Tap To Sync syncs with the network back, and so does the next tap:
        /// an appointment added on the server after the first sync comes down with the second.
        /// </summary>
        [Fact]
        public async Task TapToSyncAfterAnOfflineStartSyncsAgainOnTheNextTap()
        {
            SignIn();
            var phone = StartAgainOffline();
            phone.Do("network on");
            DoAndWaitFor(phone, "tap menu", "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            Assert.True((await RENTADEXService.Instance.PostItem(nameof(Models.Appointment), JObject.FromObject(new
            {
                AppointmentNumber = "A-7", OrderId = 3, AssignedTechId = 5, AppointmentStatusId = 1, Description = "Boiler leaking", Dispatched = true
            }))).Data.Results > 0);
            phone.Do("tap Last Sync");
            Assert.True(SpinWait.SpinUntil(() => DM.CDB.Table<Models.Appointment>().CountAsync(a => a.AppointmentNumber == "A-7").Result == 1, TimeSpan.FromSeconds(30)), phone.Render());
        }

        /// <summary>
        /// Starts the app again as a new process does, with a new web service, and goes back from the sign-in page
        /// offline.
        /// </summary>
        static Phone StartAgainOffline()
        {
            typeof(RENTADEXService).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            var phone = new Phone();
            phone.Start();
            Assert.True(phone.WaitFor("(Sign in)", TimeSpan.FromSeconds(30)), phone.Render());
            // The page listens to the network once it has shown (it waits half a second for its web view).
            Assert.True(SpinWait.SpinUntil(() => MainThreadLoop.Main.Invoke(SignInPageListensToTheNetwork), TimeSpan.FromSeconds(30)), phone.Render());
            DoAndWaitFor(phone, "network off", "(Go Online)");
            DoAndWaitFor(phone, "back", "toolbar: Go Online");
            return phone;
        }

        /// <summary>Whether the sign-in page in front handles the device's network changes.</summary>
        static bool SignInPageListensToTheNetwork()
        {
            var changed = (Delegate)typeof(Xamarin.Essentials.Connectivity).GetField(nameof(Xamarin.Essentials.Connectivity.ConnectivityChanged), BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var page = FormsWindow.Pages().LastOrDefault();
            return changed != null && changed.GetInvocationList().Any(handler => handler.Target == page?.BindingContext);
        }
    }

    /// <summary>Auth0's way in, with a company to pick.</summary>
    public class Auth0SignInJobsTests : PhoneTests
    {
        protected override string Seed => SignInJobsTests.TwoCompanies(true);

        /// <summary>With Auth0 on, Log in signs in through Auth0, the user picks a company and its menu opens.</summary>
        [Fact]
        public void Auth0SignInWithACompanyPickedReachesItsMenu()
        {
            var phone = new Phone();
            phone.Start();
            Assert.True(phone.WaitFor("(Log in)", TimeSpan.FromSeconds(30)), phone.Render());
            DoAndWaitFor(phone, "tap Log in", "Select Company");
            DoAndWaitFor(phone, "tap Second Co", "Boiler inspection");
            Assert.Equal("Auth0", DependencyManager.GetService<IAppSettings>().LoginMethod);
        }
    }
}
