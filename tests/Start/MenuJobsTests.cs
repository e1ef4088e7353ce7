/*
 * Each test signs a phone in, opens a side-menu item and checks the result on the rendered screen,
 * in the company database through DM.CDB, in the app settings, or on the server through
 * RENTADEXService. The app saves typed fields a moment after the typing, so database and settings
 * checks go through Eventually, which polls. The sync tests read the same record locally and on
 * the server before and after Tap To Sync, which shows that the change only travels on sync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.WebService;
using Launcher;
using Plugin.Connectivity;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Start
{
    /// <summary>The jobs of the side menu, each from the start.</summary>
    public class MenuJobsTests : PhoneTests
    {
        /// <summary>
        /// Only opens the menu and waits until the item's text shows; the caller still has to tap
        /// the item.
        /// </summary>
        static void Menu(Phone phone, string item) => DoAndWaitFor(phone, "tap menu", item);

        /// <summary>True once the check holds; what the app saves after a field's filter window lands a moment later.</summary>
        static async Task<bool> Eventually(Func<Task<bool>> check)
        {
            // Polls up to 100 times with 100 ms pauses, about ten seconds; the check runs every
            // time, so it must be safe to repeat.
            for (var i = 0; i < 100 && !await check(); i++)
                await Task.Delay(100);
            // The final call decides the result, so the check runs once more even after the loop
            // has stopped on a success.
            return await check();
        }

        [Fact]
        public void MyOrdersListsTheTechniciansOpenOrdersAndOpensOneAndMyAppointmentsListsTheirs()
        {
            var phone = SignIn();
            Menu(phone, "My Orders");
            DoAndWaitFor(phone, "tap My Orders", "1002: Acme Warehouse - Acme Foods");
            Assert.Contains("1003: Blue Lake Clinic", phone.Render());
            // Order 1004 must not be listed, so the list does not simply show every order.
            Assert.DoesNotContain("1004", phone.Render());

            DoAndWaitFor(phone, "tap Freezer alarm", "Check alarm");
            Assert.Contains("Order Number 1002", phone.Render());

            Menu(phone, "My Appointments");
            DoAndWaitFor(phone, "tap My Appointments", "Order Number: 1001, Appointment: A-1");
        }

        [Fact]
        public async Task ANewOrderIsSavedLocallyAndTakesTheServersIdOnSync()
        {
            var phone = SignIn();
            Menu(phone, "New Order");
            DoAndWaitFor(phone, "tap New Order", "Acme Warehouse: S2");
            DoAndWaitFor(phone, "tap Acme Warehouse", "Use Site Location");
            DoAndWaitFor(phone, "tap Use Site Location", "New Mobile Order");
            phone.Do("type Description Leaking valve");

            Models.Order order = null;
            // The lambda stores the row it finds in order, so the asserts below read the row that
            // ended the wait.
            Assert.True(await Eventually(async () => (order = await DM.CDB.Table<Models.Order>().FirstOrDefaultAsync(x => x.Description == "Leaking valve")) != null));
            // Before sync the new order has a negative local Id; the later asserts expect it to be
            // saved under the server's Id.
            Assert.True(order.Id < 0);
            Assert.Equal(2, order.SiteId);

            Menu(phone, "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            var sent = Assert.Single(await RENTADEXService.Instance.GetAllFilteredFromServer<Models.Order>("Description eq 'Leaking valve'"));
            Assert.Equal(2, sent.SiteId);
            Assert.NotNull(await DM.CDB.Table<Models.Order>().FirstOrDefaultAsync(x => x.Id == sent.Id && x.Description == "Leaking valve"));
            // The order's appointment must point at the server's Id too, not at the old negative
            // one.
            Assert.Contains(await DM.CDB.Table<Models.Appointment>().ToListAsync(), x => x.OrderId == sent.Id);
        }

        [Fact]
        public async Task TapToSyncSendsUpAChangeMadeOffline()
        {
            var phone = SignIn();
            Menu(phone, "My Orders");
            DoAndWaitFor(phone, "tap My Orders", "Freezer alarm");
            DoAndWaitFor(phone, "tap Freezer alarm", "Customer P O");
            // Offline, the edit can only be queued as a LocalChange; the finally block turns the
            // connection back on even if the assert fails, so the sync below can run.
            CrossConnectivity.Current.IsConnected = false;
            try
            {
                phone.Do("type Customer P O PO-9");
                Assert.True(await Eventually(async () => await DM.CDB.Table<LocalChange>().CountAsync(x => x.EntityType == "Order" && x.EntityId == 2 && x.NewValue == "PO-9") == 1));
            }
            finally
            {
                CrossConnectivity.Current.IsConnected = true;
            }
            // The server still has no PO, so the edit went nowhere until the sync.
            Assert.Null(Assert.Single(await RENTADEXService.Instance.GetAllFilteredFromServer<Models.Order>("Id eq 2")).CustomerPO);

            Menu(phone, "Tap To Sync");
            DoAndWaitFor(phone, "tap Tap To Sync", "Last Sync");
            Assert.Equal("PO-9", Assert.Single(await RENTADEXService.Instance.GetAllFilteredFromServer<Models.Order>("Id eq 2")).CustomerPO);
            Assert.Equal("PO-9", (await DM.CDB.GetByIdAsync<Models.Order>(2)).CustomerPO);
        }

        [Fact]
        public async Task SettingsStoreAChangedSettingAndAboutShowsTheVersion()
        {
            var phone = SignIn();
            Menu(phone, "Settings");
            DoAndWaitFor(phone, "tap Settings", "Attachment Storage Size: [500]");
            phone.Do("type Attachment Storage Size 300");
            var settings = DependencyManager.GetService<IAppSettings>();
            // The setting is a plain property, so Task.FromResult adapts it to the async check.
            Assert.True(await Eventually(() => Task.FromResult(settings.MobileAttachmentStorageSize == 300)));

            Menu(phone, "About Service Pro");
            DoAndWaitFor(phone, "tap About Service Pro", "Version:");
            Assert.Contains("helpdesk@vendor.example", phone.Render());
        }

        [Fact]
        public void LogOutSignsOutAndTheUserSignsInAgain()
        {
            var phone = SignIn();
            var settings = DependencyManager.GetService<IAppSettings>();
            // The token is captured before logging out so that the new sign-in can be shown to
            // issue a different one.
            var token = settings.AccessToken;
            Menu(phone, "Log Out");
            DoAndWaitFor(phone, "tap Log Out", "Confirm Logout");
            phone.Do("tap Yes");
            SignInOnPage(phone, "Rooftop unit not cooling");
            Assert.NotEqual(token, settings.AccessToken);
            Assert.True(settings.IsLoggedIn());
        }

        [Fact]
        public void SwitchCompanyWithOneCompanySaysThereIsNoOther()
        {
            var phone = SignIn();
            Menu(phone, "Switch");
            DoAndWaitFor(phone, "tap Switch", "No other associated companies were found for this user.");
        }
    }
}
