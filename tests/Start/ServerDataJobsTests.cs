using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Android.App;
using Common.Database;
using Common.Models;
using Common.WebService;
using Plugin.Connectivity;
using Xunit;
using Models = Common.Models.Generated;
using ServerHost = Server.ServerHost;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Start
{
    /// <summary>The jobs that rest on what the server holds and answers, each from the start.</summary>
    public class ServerDataJobsTests : PhoneTests
    {
        /// <summary>The shipped seed with more company options.</summary>
        internal static string WithOptions(string seedJson, params (string Name, string Value)[] options)
        {
            var seed = JsonNode.Parse(seedJson);
            var rows = seed["Sets"]["Options"].AsArray();
            foreach (var (name, value) in options)
                rows.Add(new JsonObject { ["Id"] = 600 + rows.Count, ["OptionNumber"] = name, ["Value"] = value });
            return seed.ToJsonString();
        }

        internal static async System.Threading.Tasks.Task<bool> Eventually(Func<System.Threading.Tasks.Task<bool>> check)
        {
            for (var i = 0; i < 100 && !await check(); i++)
                await Task.Delay(100);
            return await check();
        }

        /// <summary>
        /// An order edited on the phone after the back office deleted it: the server refuses the
        /// change, and Sync Errors lists it.
        /// </summary>
        [Fact]
        public async Task AChangeToAnOrderTheServerDeletedIsListedUnderSyncErrors()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Freezer alarm", "Customer P O");
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                phone.Do("type Customer P O PO-9");
                Assert.True(await Eventually(async () => await DM.CDB.Table<LocalChange>().CountAsync(x => x.EntityType == "Order" && x.EntityId == 2) == 1));
            }
            finally
            {
                CrossConnectivity.Current.IsConnected = true;
            }
            using (var client = new HttpClient())
            using (var delete = new HttpRequestMessage(HttpMethod.Delete, Environment.GetEnvironmentVariable("SERVICEPRO_URL") + "/service/api/Order/2"))
            {
                delete.Headers.TryAddWithoutValidation("Authorization", Xamarin.Essentials.Preferences.Get("ACCESS_TOKEN", ""));
                (await client.SendAsync(delete)).EnsureSuccessStatusCode();
            }

            DoAndWaitFor(phone, "tap menu", "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Sync  Errors - 1");
            while (phone.Render().Contains("There was a problem syncing some of the Order data."))
                phone.Do("tap Ok");
            DoAndWaitFor(phone, "tap Sync  Errors", "Order 2 was not found.");
        }

        /// <summary>In developer mode a field's label is edited where it shows; the label editor then lists it with the company's labels.</summary>
        [Fact]
        public void ALabelIsEditedOnItsScreen()
        {
            Xamarin.Essentials.Preferences.Set("DISPLAY_ADDITIONAL_OPTIONS", true);
            var phone = SignInInDeveloperMode();
            DoAndWaitFor(phone, "tap Freezer alarm", "Edit Label");
            DoAndWaitFor(phone, "tap Edit Label", "Key: ");
            phone.Do("type New Value: Visit status");
            DoAndWaitFor(phone, "tap Save", "Visit status");
            Assert.Contains("Visit status", phone.Render());

            DoAndWaitFor(phone, "tap menu", "Settings");
            DoAndWaitFor(phone, "tap Settings", "Label  Editor");
            DoAndWaitFor(phone, "tap Label  Editor", "Visit status");
            // The company's own label, from the server, is listed beside it.
            Assert.Contains("Work order", phone.Render());
        }

        /// <summary>In developer mode an order line field's visibility setting offers the screens it can be shown on.</summary>
        [Fact]
        public void AnOrderLineFieldsVisibilitySettingListsItsScreens()
        {
            Xamarin.Essentials.Preferences.Set("DISPLAY_ADDITIONAL_OPTIONS", true);
            var phone = SignInInDeveloperMode();
            DoAndWaitFor(phone, "tap Quarterly maintenance", "Order Info");
            DoAndWaitFor(phone, "tap Tasks", "1 x Quarterly maintenance");
            DoAndWaitFor(phone, "tap 1 x Quarterly maintenance", "MAINT - Maintenance");
            DoAndWaitFor(phone, "tap Edit FVS", "Entity  Type");
            var screen = phone.Render();
            foreach (var name in new[] { "Inspection", "Inventory", "Task", "Labor" })
                Assert.Contains("- " + name, screen);
        }
    }

    /// <summary>Roles and rights, the technician's role holding the customer add right.</summary>
    public class NewCustomerJobsTests : PhoneTests
    {
        protected override string Seed
        {
            get
            {
                var seed = JsonNode.Parse(ServerHost.DefaultSeed().Replace(
                    "\"UseRolesAndRightsConfiguration\", \"Value\": \"false\"", "\"UseRolesAndRightsConfiguration\", \"Value\": \"true\""));
                seed["Sets"]["Right"].AsArray().Add(new JsonObject { ["Id"] = 600, ["CompanyId"] = 1, ["RightName"] = "cuad", ["IsMobileRight"] = true });
                seed["Sets"]["RoleRight"].AsArray().Add(new JsonObject { ["Id"] = 600, ["CompanyId"] = 1, ["RoleId"] = 1, ["RightId"] = 600 });
                return seed.ToJsonString();
            }
        }

        /// <summary>New Order's Create Customer refuses a customer without its required fields, saves one with them, and sends it up.</summary>
        [Fact]
        public async Task ANewCustomerIsSaved()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap menu", "New Order");
            DoAndWaitFor(phone, "tap New Order", "Create Customer");
            DoAndWaitFor(phone, "tap Create Customer", "Customer  Type: <Commercial>");
            DoAndWaitFor(phone, "tap Create", "You need to complete all of the required fields first.");
            phone.Do("tap Cancel");
            phone.Do("type Customer Name Lakeside Diner");
            phone.Do("type Address1 5 Shore Dr");
            phone.Do("type City Springfield");
            // The fields keep what is typed once typing pauses, as it does before a user taps Create.
            await Task.Delay(1000);
            DoAndWaitFor(phone, "tap Create", "Lakeside Diner");
            Assert.True((await DM.CDB.Table<Models.Customer>().FirstAsync(x => x.CustomerName == "Lakeside Diner")).Id < 0);

            phone.Do("tap Cancel");
            DoAndWaitFor(phone, "tap menu", "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            var sent = Assert.Single(await RENTADEXService.Instance.GetAllFilteredFromServer<Models.Customer>("CustomerName eq 'Lakeside Diner'"));
            Assert.Equal(600, sent.CustomerTypeId);
        }
    }

    /// <summary>A company taking payments through a payment partner's app.</summary>
    public class PaymentJobsTests : PhoneTests
    {
        protected override string Seed => ServerDataJobsTests.WithOptions(ServerHost.DefaultSeed(), ("PaymentPartner", "PayPartner"));

        /// <summary>
        /// The order summary's payment summary shows the back office's pricing; Pay now asks the
        /// payment app for what is due, which declines: the payment stays unpaid.
        /// </summary>
        [Fact]
        public async Task ThePaymentSummaryIsShownAndPayNowIsAnsweredUnpaid()
        {
            var phone = SignIn();
            DoAndWaitFor(phone, "tap Rooftop unit not cooling", "Order  Summary");
            DoAndWaitFor(phone, "tap Order  Summary", "Payment Summary");
            DoAndWaitFor(phone, "tap Payment Summary", "Pay Now");
            Assert.True(await Eventually(async () => await DM.CDB.Table<Models.Payment>().CountAsync(x => x.OrderId == 1 && x.TotalAmount == 287.5) == 1));
            Assert.Contains($"Total  {167.5:C}", phone.Render());

            var asked = PaymentPartnerApp.Requests.Count;
            phone.Do("tap Pay Now");
            Assert.Contains("\"Total\":167.5", PaymentPartnerApp.Requests.Last());
            // Declined, the payment is not completed and Pay now can be tapped again.
            Assert.Null((await DM.CDB.Table<Models.Payment>().FirstAsync(x => x.OrderId == 1)).TotalPaidAmount);
            phone.Do("tap Pay Now");
            Assert.Equal(asked + 2, PaymentPartnerApp.Requests.Count);
        }

        static System.Threading.Tasks.Task<bool> Eventually(Func<System.Threading.Tasks.Task<bool>> check) => ServerDataJobsTests.Eventually(check);
    }

    /// <summary>A company whose minimum app version is above the app's.</summary>
    public class MinimumVersionJobsTests : PhoneTests
    {
        protected override string Seed => ServerDataJobsTests.WithOptions(ServerHost.DefaultSeed(), ("MinimumMobileVersion", "99.0.0.0"), ("AppUpdateWarningDisplayInSeconds", "10"));

        /// <summary>Opening an appointment shows the out-of-date warning for its time, then the appointment.</summary>
        [Fact]
        public async Task TheVersionWarningIsShown()
        {
            var phone = SignIn();
            var opening = Task.Run(() => phone.Do("tap Freezer alarm"));
            Assert.True(phone.WaitFor("is out of date", TimeSpan.FromSeconds(30)), phone.Render());
            await opening;
            Assert.True(phone.WaitFor("Customer P O", TimeSpan.FromSeconds(30)), phone.Render());
        }
    }
}
