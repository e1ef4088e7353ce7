/*
 * Tests the app's periodic jobs by seeding the in-process server with one company option set to
 * "1" and then signing in. The abstract base builds that seed from the shipped one for whatever
 * option a subclass names. Each subclass makes a change on the server after sign-in and checks
 * that it reaches the phone within Wait, with no sync tapped by the user.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Common.Database;
using Common.Helpers;
using Common.WebService;
using Newtonsoft.Json.Linq;
using Xunit;
using Models = Common.Models.Generated;
using ServerHost = Server.ServerHost;

namespace ServicePro.Tests.Start
{
    /// <summary>
    /// The periodic services the app starts at sign-in, left running with the company's options at
    /// their shortest interval (a minute).
    /// </summary>
    public abstract class PeriodicJobsTests : PhoneTests
    {
        protected abstract string Option { get; }

        protected override string Seed
        {
            get
            {
                var seed = JsonNode.Parse(ServerHost.DefaultSeed());
                var options = seed["Sets"]["Options"].AsArray();
                // A row already in the seed is reused, so the option is never listed twice;
                // otherwise one is added with Id 790.
                var option = options.FirstOrDefault(x => (string)x["OptionNumber"] == Option)?.AsObject();
                if (option == null)
                    options.Add(option = new JsonObject { ["Id"] = 790, ["OptionNumber"] = Option });
                // Set on either path, found or added.
                option["Value"] = "1";
                return seed.ToJsonString();
            }
        }

        /// <summary>
        /// Two of the one-minute intervals, leaving room for a full job run after the change.
        /// </summary>
        protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(120);
    }

    public class NewWorkJobsTests : PeriodicJobsTests
    {
        protected override string Option => "MobileNewDataCheckInterval";

        [Fact]
        public async Task AnAppointmentAddedOnTheServerShowsOnTheMenuWithoutATap()
        {
            // A new phone's shade.
            ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Cancel(5);
            var phone = SignIn();
            var added = await RENTADEXService.Instance.PostItem(nameof(Models.Appointment), JObject.FromObject(new
            {
                AppointmentNumber = "A-7", OrderId = 3, AssignedTechId = 5, AppointmentStatusId = 1, Description = "Boiler leaking", Dispatched = true
            }));
            // A positive Results count means the server stored the new appointment.
            Assert.True(added.Data.Results > 0);

            phone.Do("tap menu");
            Assert.True(phone.WaitFor(LLR.Instance.MobileNewData, Wait), phone.Render());
            // The notification line pairs the new-data title with its time-to-sync text.
            Assert.Contains($"(notification: {LLR.Instance.MobileNewData}: {LLR.Instance.MobileNewDataTimeToSync})", phone.Render());
        }
    }

    public class TimedSyncJobsTests : PeriodicJobsTests
    {
        protected override string Option => "MobileSyncIntervalConfiguration";

        [Fact]
        public async Task ATimedSyncBringsAChangeMadeOnTheServerDown()
        {
            var phone = SignIn();
            var patched = await RENTADEXService.Instance.PatchItem(nameof(Models.Order), JObject.FromObject(new { Id = 2, Description = "Freezer alarm, door seal" }));
            Assert.Equal(2, patched.Data.Results);

            var waited = System.Diagnostics.Stopwatch.StartNew();
            // Polls the local database every 500 ms until the synced description arrives or Wait
            // runs out. It asserts nothing itself: if the sync never came, the screen checks below
            // fail instead.
            while ((await DM.CDB.GetByIdAsync<Models.Order>(2)).Description != "Freezer alarm, door seal" && waited.Elapsed < Wait)
                await Task.Delay(500);
            DoAndWaitFor(phone, "tap menu", "My Orders");
            DoAndWaitFor(phone, "tap My Orders", "Freezer alarm, door seal");
        }
    }
}
