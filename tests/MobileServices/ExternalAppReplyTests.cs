/*
 * Tests the payment service and the external navigator round trip. A request goes out once the
 * target app's package is in the device's installed packages. A reply URL carrying JSON in its
 * data parameter is then passed to ProcessResponseUrl, which completes or faults the pending task.
 * Installed packages are added and never removed, so they stay in the device state that is shared
 * across the collection.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.CurrentActivity;
using Xunit;

namespace ServicePro.Tests.MobileServices
{
    // The phone's device state is shared with the start tests, which run one after another in this collection.
    [Collection(nameof(Common.Helpers.DependencyManager))]
    public class ExternalAppReplyTests
    {
        /// <summary>
        /// These package names are what the tests add to the installed packages so that the request
        /// finds its app.
        /// </summary>
        private const string NavigationApp = "com.brimeto.fsm.navigation.pelravel";
        private const string PaymentApp = "com.example.payments";

        public ExternalAppReplyTests()
        {
            // `??=` keeps any activity already set by another test in the collection and creates
            // one only when none exists.
            CrossCurrentActivity.Current.Activity ??= new Activity();
        }

        /// <summary>
        /// Builds the reply the other app would send: the response serialized to JSON, then
        /// escaped, so that "No route / try later" travels with "%2F" and "%20".
        /// </summary>
        private static string Reply(object response) => "servicepro://reply/?data=" + Uri.EscapeDataString(JsonConvert.SerializeObject(response));

        private class Navigator : ExternalNavigator
        {
            /// <summary>
            /// This exposes the base class's pending-response source, so the test can await the
            /// reply that ProcessResponseUrl sets.
            /// </summary>
            public Task<NavigatorResponse> Reply => _response.Task;
        }

        private static PaymentService NewPaymentService()
        {
            var service = new PaymentService();
            // The last argument is the package that RequestPayment requires to be installed, as
            // the refusal test below shows with one that is absent.
            service.Initalize("pay", "reply", "payapp", "servicepro", PaymentApp);
            return service;
        }

        [Fact]
        public async Task PaymentCompletesWithTheReplyOfThePaymentApp()
        {
            Application.Context.PackageManager.InstalledPackages.Add(PaymentApp);
            var service = NewPaymentService();

            var payment = service.RequestPayment(new PaymentRequest { Description = "Invoice 12", Total = 125.50m });
            // The payment stays pending until a reply is processed.
            Assert.False(payment.IsCompleted);
            service.ProcessResponseUrl("servicepro://reply/?data=" + Uri.EscapeDataString("{\"AmountPaid\":125.50,\"PaymentId\":77,\"PaymentType\":\"CreditCard\",\"Status\":\"Posted\",\"LastFour\":\"4242\"}"));

            var response = await payment;
            Assert.Equal(125.50m, response.AmountPaid);
            Assert.Equal(77, response.PaymentId);
            // The reply's "CreditCard" and "Posted" strings come back as the matching enum values.
            Assert.Equal(PaymentType.CreditCard, response.PaymentType);
            Assert.Equal(PaymentStatus.Posted, response.Status);
            Assert.Equal("4242", response.LastFour);
        }

        [Fact]
        public async Task PaymentReplyThatIsNotJsonFailsThePayment()
        {
            Application.Context.PackageManager.InstalledPackages.Add(PaymentApp);
            var service = NewPaymentService();

            var payment = service.RequestPayment(new PaymentRequest());
            // The data decodes to "not json", so deserializing the reply throws and the payment
            // task faults.
            service.ProcessResponseUrl("servicepro://reply/?data=not%20json");

            // ThrowsAnyAsync also accepts types derived from JsonException, such as a reader
            // exception.
            await Assert.ThrowsAnyAsync<JsonException>(() => payment);
        }

        [Fact]
        public void PaymentWithoutThePaymentAppIsRefused()
        {
            var service = new PaymentService();
            service.Initalize("pay", "reply", "payapp", "servicepro", "com.example.notinstalled");

            // The check throws before any task is made.
            Exception refused = null;
            try { service.RequestPayment(new PaymentRequest()); }
            catch (Exception e) { refused = e; }

            // IsType needs exactly ApplicationException, and it also fails when nothing was thrown
            // and `refused` is still null.
            Assert.IsType<ApplicationException>(refused);
        }

        [Fact]
        public async Task NavigatorOpensAndTakesItsReply()
        {
            Application.Context.PackageManager.InstalledPackages.Add(NavigationApp);
            var navigator = new Navigator();
            navigator.Initalize("navigate", "reply", "navapp", "servicepro");

            var opened = await navigator.OpenNavigator(new NavigatorRequest { Latitude = 45.5, Longitude = -73.6 });
            Assert.NotNull(opened);
            navigator.ProcessResponseUrl(Reply(new NavigatorResponse { ErrorMessage = "No route / try later" }));

            Assert.Equal("No route / try later", (await navigator.Reply).ErrorMessage);
        }
    }
}
