using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Launcher;
using Microsoft.AspNetCore.Builder;
using ServerHost = Server.ServerHost;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>
    /// The app started as a phone starts it (the app head's main activity, on the launcher's Phone)
    /// against the web API stand-in in-process, pointed there by the app head's URL variable; the
    /// device's preferences and data live in a folder of their own.
    /// </summary>
    [Collection(nameof(DependencyManager))]
    public class StartTests : IAsyncLifetime
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        WebApplication _server;
        Autofac.IContainer _previousContainer;

        public async Task InitializeAsync()
        {
            Directory.CreateDirectory(_folder);
            _server = await ServerHost.Start(0);
            Environment.SetEnvironmentVariable("SERVICEPRO_URL", ServerHost.Url(_server));
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_PREFERENCES_DIR", _folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _folder);
            // A fresh device: the app head builds the container as it starts.
            _previousContainer = DependencyManager.Container;
            DependencyManager.Container = null;
        }

        public async Task DisposeAsync()
        {
            DM.Instance.CloseCompanyConnection();
            DependencyManager.Container = _previousContainer;
            Environment.SetEnvironmentVariable("SERVICEPRO_URL", null);
            await _server.StopAsync();
            await _server.DisposeAsync();
        }

        /// <summary>
        /// Sign-in (the stand-in's identity service answers for the seeded user) leads to the menu's
        /// home page, the seeded technician's appointments synced into the company database and
        /// listed by day; tapping one opens it with its order.
        /// </summary>
        [Fact]
        public async Task StartSignsInAndShowsTheTechniciansAppointments()
        {
            var phone = new Phone();
            phone.Start();

            Assert.True(phone.WaitFor("Rooftop unit not cooling", TimeSpan.FromSeconds(60)), phone.Render());
            Assert.Contains("My Appointments", phone.Render());

            var appointments = await DM.CDB.Table<Models.Appointment>().ToListAsync();
            Assert.Contains(appointments, a => a.AppointmentNumber == "A-1" && a.AssignedTechId == 5);
            Assert.DoesNotContain(appointments, a => a.AssignedTechId != 5);

            phone.Do("tap Rooftop unit not cooling");
            Assert.True(phone.WaitFor("Gate code", TimeSpan.FromSeconds(30)), phone.Render());
        }
    }
}
