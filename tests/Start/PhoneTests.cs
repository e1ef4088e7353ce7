using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Launcher;
using Microsoft.AspNetCore.Builder;
using ServerHost = Server.ServerHost;
using Xunit;

namespace ServicePro.Tests.Start
{
    /// <summary>
    /// The app started as a phone starts it (the app head's main activity, on the launcher's Phone)
    /// against the web API stand-in in-process, pointed there by the app head's URL variable; the
    /// device's preferences and data live in a folder of their own. Jobs that run from the start
    /// derive from this.
    /// </summary>
    [Collection(nameof(DependencyManager))]
    public abstract class PhoneTests : IAsyncLifetime
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        WebApplication _server;
        Autofac.IContainer _previousContainer;

        /// <summary>
        /// Loads the app's assemblies before any test starts Forms: DependencyService looks for
        /// [assembly: Dependency] registrations once, in the assemblies loaded then, as a phone
        /// has all of the app's loaded when it starts.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void LoadAppAssemblies() => System.Reflection.Assembly.Load("ServicePro.FieldProviders");

        /// <summary>The server's seed; null for the one shipped with it.</summary>
        protected virtual string Seed => null;

        public async Task InitializeAsync()
        {
            Directory.CreateDirectory(_folder);
            _server = await ServerHost.Start(0, Seed);
            Environment.SetEnvironmentVariable("SERVICEPRO_URL", ServerHost.Url(_server));
            // As on a phone, the preferences live apart from the app's files.
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_PREFERENCES_DIR", Path.Combine(_folder, "preferences"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            // A fresh device: the app head builds the container as it starts.
            _previousContainer = DependencyManager.Container;
            DependencyManager.Container = null;
        }

        public async Task DisposeAsync()
        {
            // The app ends with its test, as a phone ends the app's process: its periodic services
            // stop, and a sync it still runs ends before its database closes under it.
            if (global::Forms.MobileApp.CurrentApp != null)
                await global::Forms.MobileApp.CurrentApp.StopPeriodicServices();
            var engines = new Common.Sync.SyncEngine[] { Common.Sync.MainSync.Instance, Common.Sync.SyncDataController.Instance };
            foreach (var engine in engines)
                engine.StopSyncing();
            SpinWait.SpinUntil(() => engines.All(engine => !engine.SyncRunning), TimeSpan.FromSeconds(60));
            // What the app is doing on its database ends before the connection closes.
            using (DM.CDB?.GetConnection().Lock())
                DM.Instance.CloseCompanyConnection();
            // The app's container stays when there was none before: pages the app let go still
            // resolve their services as the finalizer thread releases them.
            DependencyManager.Container = _previousContainer ?? DependencyManager.Container;
            Environment.SetEnvironmentVariable("SERVICEPRO_URL", null);
            // The next test's app is a new process on a phone: this app's pages no longer hear its syncs.
            var subscribers = typeof(Common.Sync.SyncEngine).GetField("_subscribers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            foreach (var engine in engines)
                lock (subscribers.GetValue(engine))
                    ((System.Collections.IList)subscribers.GetValue(engine)).Clear();
            await _server.StopAsync();
            await _server.DisposeAsync();
        }

        /// <summary>
        /// Starts the app and signs the seeded user in on the sign-in page (the stand-in's identity
        /// service fills them in), then waits for the home page, the seeded technician's appointments.
        /// </summary>
        protected static Phone SignIn() => SignIn("Rooftop unit not cooling");

        /// <summary>Starts the app, signs in on the sign-in page and waits for the text of the home page.</summary>
        protected static Phone SignIn(string home)
        {
            var phone = new Phone();
            phone.Start();
            SignInOnPage(phone, home);
            return phone;
        }

        /// <summary>
        /// In developer mode the sign-in page, half a second after it shows, is loaded again asking to sign in
        /// anew (prompt=login), as no token is stored; a sign-in begun on the first is refused. Signs in on the second.
        /// </summary>
        protected static Phone SignInInDeveloperMode()
        {
            var phone = new Phone();
            phone.Start();
            Assert.True(phone.WaitFor("prompt=login", TimeSpan.FromSeconds(30)), phone.Render());
            SignInOnPage(phone, "Rooftop unit not cooling");
            return phone;
        }

        /// <summary>Taps Sign in on the sign-in page once it shows, then waits for the text.</summary>
        protected static void SignInOnPage(Phone phone, string text)
        {
            Assert.True(phone.WaitFor("(Sign in)", TimeSpan.FromSeconds(30)), phone.Render());
            phone.Do("tap Sign in");
            Assert.True(phone.WaitFor(text, TimeSpan.FromSeconds(60)), phone.Render());
        }

        /// <summary>Does the command, then waits for the text on the screen.</summary>
        protected static void DoAndWaitFor(Phone phone, string command, string text)
        {
            phone.Do(command);
            Assert.True(phone.WaitFor(text, TimeSpan.FromSeconds(30)), phone.Render());
        }

        /// <summary>From an open appointment, begins its Rooftop unit check, answers PASS and completes it.</summary>
        protected static void CompleteTheInspection(Phone phone)
        {
            DoAndWaitFor(phone, "tap Inspections", "Rooftop unit check Segment: 1");
            DoAndWaitFor(phone, "tap Rooftop unit check", "Begin");
            DoAndWaitFor(phone, "tap Begin", "Filter condition");
            DoAndWaitFor(phone, "tap " + System.Text.RegularExpressions.Regex.Match(phone.Render(), @"\[(\d+)\] Filter condition: <").Groups[1].Value, "FAIL");
            DoAndWaitFor(phone, "tap PASS", "Filter condition: <PASS>");
            DoAndWaitFor(phone, "tap Complete", "complete this Inspection?");
            DoAndWaitFor(phone, "tap Yes", "View");
        }
    }
}
