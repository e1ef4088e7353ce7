using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Common.Helpers;
using Common.WebService;
using Microsoft.AspNetCore.Builder;
using ServerHost = Server.ServerHost;
using Xunit;
using Models = Common.Models.Generated;

namespace ServicePro.Tests.Server
{
    /// <summary>These tests swap DependencyManager's container, so they run alone.</summary>
    [CollectionDefinition(nameof(DependencyManager), DisableParallelization = true)]
    public class DependencyManagerCollection
    {
    }

    /// <summary>
    /// The web API stand-in, in-process on a free loopback port, called by the client's own
    /// RENTADEXService, and for sign-in and the error envelopes with plain requests shaped as the
    /// client's RENTADEXRequest builds them: "service/api/" + query, then "?$" (or "&amp;$") and the
    /// arguments joined with "&amp;$".
    /// </summary>
    [Collection(nameof(DependencyManager))]
    public class ServerTests : IAsyncLifetime
    {
        WebApplication _app;
        HttpClient _client;
        string _url;
        Autofac.IContainer _previousContainer;
        RENTADEXService _service;

        /// <summary>The platform's handler, which the app head registers; here a plain one.</summary>
        internal sealed class LoopbackMessageHandler : IPelravelMessageHandler
        {
            public HttpMessageHandler GetHandler() => new HttpClientHandler();

            public HttpMessageHandler GetHandler(bool shouldAutoRedirect, int? maxConnectionPerServer = null) =>
                new HttpClientHandler { AllowAutoRedirect = shouldAutoRedirect };

            public WebProxy GetProxyInfo() => null;
        }

        public async Task InitializeAsync()
        {
            _app = await ServerHost.Start(0);
            _url = ServerHost.Url(_app);
            _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(_url + "/") };

            _previousContainer = DependencyManager.Container;
            DependencyManager.Container = null;
            DependencyManager.Initalize(builder => Autofac.RegistrationExtensions.RegisterInstance<IPelravelMessageHandler>(builder, new LoopbackMessageHandler()));
            // As LoginHelper.InitializeRENTADEXService sets it up after sign-in.
            _service = new RENTADEXService { BaseAddressString = _url, AuthorizationToken = "Bearer " + await AccessToken(), CompanyId = 1 };
            _service.CreateClient(true);
        }

        public async Task DisposeAsync()
        {
            _service.DestroyClient();
            DependencyManager.Container = _previousContainer;
            _client.Dispose();
            await _app.StopAsync();
            await _app.DisposeAsync();
        }

        static string Request(string query, params string[] arguments) =>
            "service/api/" + query + (arguments.Length == 0 ? "" : (query.Contains("?") ? "&$" : "?$") + string.Join("&$", arguments));

        async Task<(HttpStatusCode Status, JsonObject Body)> Send(HttpMethod method, string uri, string json = null, bool signedIn = true)
        {
            using var request = new HttpRequestMessage(method, uri);
            if (signedIn)
            {
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + await AccessToken());
            }
            if (json != null)
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            }
            using var response = await _client.SendAsync(request);
            return (response.StatusCode, JsonNode.Parse(await response.Content.ReadAsStringAsync()).AsObject());
        }

        Task<(HttpStatusCode Status, JsonObject Body)> Get(string uri) => Send(HttpMethod.Get, uri);

        /// <summary>A token's payload, base64url-decoded as LoginHelper.DecodeToken does.</summary>
        static string Payload(string token)
        {
            var part = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            return Encoding.UTF8.GetString(Convert.FromBase64String(part.PadRight(part.Length + (4 - part.Length % 4) % 4, '=')));
        }

        string _accessToken;

        /// <summary>Signs in as the app's web view does: authorize, then read the tokens from the redirect's fragment.</summary>
        async Task<string> AccessToken()
        {
            if (_accessToken == null)
            {
                _accessToken = new IdentityModel.Client.AuthorizeResponse(await AuthorizeLocation()).AccessToken;
            }
            return _accessToken;
        }

        async Task<string> AuthorizeLocation()
        {
            var redirect = _url + "/Mobile/Login";
            using var response = await _client.GetAsync($"identity/connect/authorize?client_id=spm&response_type=id_token%20token&scope=openid%20profile&redirect_uri={redirect}&nonce=n1&state=csrf-42");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            var location = response.Headers.Location.OriginalString;
            Assert.StartsWith(redirect + "#", location);
            return location;
        }

        [Fact]
        public async Task SignInAndTheFirstLoginCallsFindTheSeededUserCompanyAndTech()
        {
            Assert.False((await _service.RENTADEXGetAuthConfig(_url)).Auth0Enabled);

            // The web view's redirect, read as LoginHelper.ProcessURL reads it.
            var redirect = new IdentityModel.Client.AuthorizeResponse(await AuthorizeLocation());
            Assert.Equal("csrf-42", redirect.Values["state"]);
            var identity = IdentityToken.Deserialize(Payload(redirect.IdentityToken));
            Assert.Equal((10, 1, "10.24.0.0"), (identity.UID, identity.CID, identity.CompanyVersion));
            var access = Common.WebService.AccessToken.Deserialize(Payload(redirect.AccessToken));
            Assert.True(access.ExpirationTime > DateTime.UtcNow.AddDays(1));
            Assert.False(string.IsNullOrEmpty(access.SessionToken));

            // InitializeCompanySelection and CollectSettingsRightsAndUDFs, in order.
            Assert.Single(await _service.GetAllFilteredFromServer<Models.Company>("Id eq 1"));
            Assert.Single(await _service.GetAllFilteredFromServer<Models.CompanyUser>("CompanyId eq 1 and UserId eq 10"));
            var techs = await _service.GetAllFilteredFromServer<Models.ServiceTech>("EmployeeId eq 10 and IsActive eq true and IsDeleted eq false");
            Assert.Equal(new[] { 5 }, techs.Select(x => x.Id));
            var fields = await _service.GetAllFilteredFromServer<Models.UserDefinedField>("ShowOnMobile eq true", "UserDefinedType", new[] { "*", "UserDefinedType/CodeNumber" });
            Assert.Contains(fields, x => x.UserDefinedType.CodeNumber == "SIGNATURE" && x.TableName == "Order");
            var lists = await _service.GetAllExpanded<Models.UserDefinedList>("UserDefinedList", new System.Collections.Generic.List<ExpandArguments> { new ExpandArguments { Arguments = { "UserDefinedListValue" } } });
            Assert.Equal(new[] { "Clear", "Rain" }, lists.SelectMany(x => x.UserDefinedListValue).Select(x => x.Value));
            Assert.Contains(await _service.GetAllFilteredFromServer<Models.Settings>(null), x => x.MobileLaborEnabled == true);
        }

        [Fact]
        public async Task RefusesCallsWithoutSignInAndAnswersUnknownRowsWithNotFound()
        {
            var health = await Send(HttpMethod.Get, Request("HealthCheck/Mobile"), signedIn: false);
            Assert.Equal("Success", (string)health.Body["Message"]);
            Assert.True((bool)health.Body["d"]["results"]);

            var refused = await Send(HttpMethod.Get, Request("Appointment"), signedIn: false);
            Assert.Equal(HttpStatusCode.Unauthorized, refused.Status);
            Assert.Equal("UnauthorizedException", (string)refused.Body["Errors"]["General"][0]["Error"]);

            var missing = await Send(new HttpMethod("PATCH"), Request("Appointment"), "{\"Id\":999,\"AppointmentStatusId\":3}");
            Assert.Equal(HttpStatusCode.NotFound, missing.Status);
            Assert.Equal("NotFoundException", (string)missing.Body["Errors"]["General"][0]["Error"]);
            Assert.Empty(missing.Body["Errors"]["Validation"].AsArray());

            var bad = await Get(Request("Appointment", "filter=AssignedTechId has 5"));
            Assert.Equal(HttpStatusCode.BadRequest, bad.Status);
        }

        [Fact]
        public async Task FilteredExpandedGetsReturnExactlyTheMatchingRows()
        {
            // The technician's open appointments, through the status link, as the sync asks for them.
            var appointments = await _service.RENTADEXGet<System.Collections.Generic.List<Models.Appointment>>(new RENTADEXRequest("Appointment")
            {
                Arguments =
                {
                    new FilterArgument(new[] { new Filter("AssignedTechId", "eq", "5"), new Filter("AppointmentStatus/Closed", "eq", "false"), new Filter("AppointmentStatus/ShowOnMobile", "eq", "true") }),
                    new SelectArgument("*"), new InlineCountArgument(true), new SkipArgument(0), new TopArgument(10000),
                },
            });
            Assert.Equal(new[] { 1, 2, 3 }, appointments.Data.Results.Select(x => x.Id));
            Assert.Equal(3, appointments.Data.Count);
            Assert.Equal(DateTime.Today.AddHours(8).ToUniversalTime(), appointments.Data.Results[0].ScheduledDateTime.Value.ToUniversalTime());

            // ids=[..] with a two-level expand of child lists, as CreateRequestForIds builds it.
            var customers = await _service.RENTADEXGet<System.Collections.Generic.List<Models.Customer>>(new RENTADEXRequest("Customer?ids=[2]")
            {
                Arguments = { new SelectArgument("*", "CustomerContact/*", "CustomerContact/ContactInfo"), new ExpandArguments { Arguments = { "CustomerContact/ContactInfo" } }, new TopArgument(10000) },
            });
            var contact = customers.Data.Results.Single().CustomerContact.Single();
            Assert.Equal("Carl", contact.FirstName);
            Assert.Equal(new[] { "555-0201" }, contact.ContactInfo.Select(x => x.Value));
            Assert.Null(customers.Data.Count);

            // The tech path through child lists (Order/Appointment) meaning "any", upper-case OR, parentheses.
            var lines = await _service.RENTADEXGet<System.Collections.Generic.List<Models.OrderLine>>(new RENTADEXRequest("OrderLine")
            {
                Arguments = { new FilterArgument(new[] { new Filter { Explicit = TechPathDictionary.Instance.FilterForTechId("OrderLine", 5) }, new Filter { Explicit = "(LineType eq ServiceTech OR LineType eq 'Task')" } }) },
            });
            Assert.Equal(new[] { 2, 4 }, lines.Data.Results.Select(x => x.Id));

            // Literal forms: the invariant quoted date, null, startswith, True, parent paths.
            var tomorrow = DateTime.Today.AddDays(1).ToUniversalTime();
            var later = await _service.RENTADEXGet<System.Collections.Generic.List<Models.Appointment>>(new RENTADEXRequest("Appointment")
            {
                Arguments = { new FilterArgument(new[] { new Filter("ScheduledDateTime", "ge", $"'{tomorrow.ToString("MM/dd/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture)}'"), new Filter("Dispatched", "ne", "null") }) },
            });
            Assert.Equal(new[] { 3, 5 }, later.Data.Results.Select(x => x.Id));
            var forTransfer = await _service.GetAllEquipmentForTransfer("SN-1", 2, 3);
            Assert.Equal("Acme Foods", forTransfer.Single().Site.OwningCustomer.CustomerName);
            var clinic = await _service.RENTADEXGet<System.Collections.Generic.List<Models.Equipment>>(new RENTADEXRequest("Equipment")
            {
                Arguments = { new FilterArgument(new[] { new Filter("Site/OwningCustomer/IsActive", "eq", bool.TrueString), new Filter("Site/OwningCustomer/CustomerName", "eq", "'Blue Lake Clinic'") }) },
            });
            Assert.Equal(new[] { 3 }, clinic.Data.Results.Select(x => x.Id));

            // A second $filter in the query text is ANDed; $skip and $top page after counting.
            var paged = await _service.RENTADEXGet<System.Collections.Generic.List<Models.Appointment>>(new RENTADEXRequest("Appointment?$filter=AssignedTechId eq 5")
            {
                Arguments = { new InlineCountArgument(true), new SkipArgument(1), new TopArgument(2), new FilterArgument(new[] { new Filter("Dispatched", "eq", "true") }) },
            });
            Assert.Equal(4, paged.Data.Count);
            Assert.Equal(new[] { 2, 3 }, paged.Data.Results.Select(x => x.Id));
        }

        [Fact]
        public async Task PostAssignsAnIdThatGetFindsPatchChangesAFieldDeleteMovesItToDeleted()
        {
            var line = new Models.OrderLine { Id = -500, OrderSegmentId = 2, LineType = "ServiceTech", ServiceTechId = 5, Quantity = 1.0 };
            var posted = await _service.AddOrderLine(line);
            Assert.False(posted.HasRequestFailed(out int id));
            Assert.True(id > 5);

            var found = await _service.RENTADEXGet<Models.OrderLine>(new RENTADEXRequest($"OrderLine/{id}"));
            Assert.Equal(2, found.Data.Results.OrderSegmentId);
            var forTech = await _service.RENTADEXGet<System.Collections.Generic.List<Models.OrderLine>>(new RENTADEXRequest("OrderLine")
            {
                Arguments = { new FilterArgument(new[] { new Filter { Explicit = TechPathDictionary.Instance.FilterForTechId("OrderLine", 5) } }) },
            });
            Assert.Contains(id, forTech.Data.Results.Select(x => x.Id));

            // A field edit goes out as LocalChange uploads do: the id in the body.
            var patched = await _service.PatchItem("OrderLine", new Newtonsoft.Json.Linq.JObject { ["Id"] = id, ["Quantity"] = 2.5 }, "OrderLine", id);
            Assert.Equal(id, patched.Data.Results);
            Assert.Equal(2.5, (await _service.RENTADEXGet<Models.OrderLine>(new RENTADEXRequest($"OrderLine/{id}"))).Data.Results.Quantity);

            Assert.Equal(id, (await _service.RENTADEXDelete<int>(new RENTADEXRequest($"OrderLine/{id}"))).Data.Results);
            var deleted = await _service.RENTADEXGet<System.Collections.Generic.List<Models.OrderLine>>(new RENTADEXRequest("OrderLine/DELETED")
            {
                Arguments =
                {
                    new InlineCountArgument(true), new TopArgument(250), new SkipArgument(0),
                    new FilterArgument(TechPathDictionary.Instance.DeletedFiltersForTechId("OrderLine", 5).Append(new Filter("DeletedDateTime", "ge", $"'{DateTime.UtcNow.AddMinutes(-5).ToString("MM/dd/yyyy h:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture)}'"))),
                    new SelectArgument("Id"),
                },
            });
            Assert.Equal(new[] { id }, deleted.Data.Results.Select(x => x.Id));
            Assert.Equal(HttpStatusCode.NotFound, (await Get(Request($"OrderLine/{id}"))).Status);
        }

        [Fact]
        public async Task TheClientsSpecialActionsWorkOnTheStore()
        {
            Assert.Equal((byte?)24, (await _service.GetCompanySystemVersion()).Data.Results.MinorVersion);

            // A new order at a site comes back with its number, its site's customer and its first segment.
            var order = (await _service.AddOrder(new Models.Order { Id = -900, SiteId = 3, Description = "Leak" })).Data.Results;
            Assert.Equal("1005", order.OrderNumber);
            Assert.Equal(2, order.CustomerId);
            Assert.Equal(order.Id, order.OrderSegment.Single().OrderId);

            // Reopen puts a completed order back to OPEN.
            Assert.Equal(2, await _service.GetCurrentOrderStatus(4));
            await _service.ReopenOrder(4);
            Assert.Equal(1, await _service.GetCurrentOrderStatus(4));

            // An uploaded file is an attachment whose bytes come back.
            var uploaded = await _service.AddAttachment(new Models.Attachment { Description = "signature", FileName = "sig.png" }, new System.IO.MemoryStream(new byte[] { 1, 2, 3 }));
            var bytes = await _service.GetAttachmentById(uploaded.Data.Results.Single());
            Assert.Equal(new byte[] { 1, 2, 3 }, bytes.Data.Results);

            // The inspection post gives a guid; the ping answers the new result's id; the tree is stored.
            var tree = Newtonsoft.Json.Linq.JObject.Parse("{\"InspectionId\":1,\"CompletedTechId\":5,\"InspectionPageResult\":[{\"InspectionPageId\":1,\"InspectionSectionResult\":[{\"InspectionSectionId\":1}]}]}");
            var guid = (await _service.SendInspectionResultPostGetExecutingId(tree)).Data.Results;
            int resultId = (await _service.CheckIfProcessIsStillExecutingOnServer(guid)).Data.Results;
            var stored = await _service.RENTADEXGet<System.Collections.Generic.List<Models.InspectionResult>>(new RENTADEXRequest($"InspectionResult/?$filter=Id eq {resultId} OR Id eq -1")
            {
                Arguments = { new ExpandArguments { Arguments = { "InspectionPageResult/InspectionSectionResult" } } },
            });
            Assert.Single(stored.Data.Results.Single().InspectionPageResult.Single().InspectionSectionResult);

            // The Auth0 path's company list and switch.
            Assert.Equal("Stub Co", (await _service.GetUserCompanies()).Single().Name);
            Assert.Equal("10.24.0.0", (await _service.SwitchCompany(1)).CompanyVersionNumber);

            var codes = await _service.RENTADEXGet<Common.Models.TypedCodeResponse>(new RENTADEXRequest("Code/GetAllDictionary"));
            Assert.Equal(7, codes.Data.Results.AppointmentStatus.Count);
        }
    }
}
