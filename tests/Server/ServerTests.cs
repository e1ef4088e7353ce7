using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Server;
using Xunit;

namespace ServicePro.Tests.Server
{
    /// <summary>
    /// The web API stand-in, in-process on a free loopback port, called with requests shaped as the
    /// client's RENTADEXRequest builds them: "service/api/" + query, then "?$" (or "&amp;$") and the
    /// arguments joined with "&amp;$".
    /// </summary>
    public class ServerTests : IAsyncLifetime
    {
        WebApplication _app;
        HttpClient _client;
        string _url;

        public async Task InitializeAsync()
        {
            _app = await ServerHost.Start(0);
            _url = ServerHost.Url(_app);
            _client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(_url + "/") };
        }

        public async Task DisposeAsync()
        {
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

        static int[] Ids(JsonObject body) => body["d"]["results"].AsArray().Select(x => (int)x["Id"]).ToArray();

        static JsonObject Payload(string token)
        {
            var part = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            return JsonNode.Parse(Convert.FromBase64String(part.PadRight(part.Length + (4 - part.Length % 4) % 4, '='))).AsObject();
        }

        string _accessToken;

        /// <summary>Signs in as the app's web view does: authorize, then read the tokens from the redirect's fragment.</summary>
        async Task<string> AccessToken()
        {
            if (_accessToken == null)
            {
                var fragment = await Authorize();
                _accessToken = fragment["access_token"];
            }
            return _accessToken;
        }

        async Task<System.Collections.Generic.Dictionary<string, string>> Authorize()
        {
            var redirect = _url + "/Mobile/Login";
            using var response = await _client.GetAsync($"identity/connect/authorize?client_id=spm&response_type=id_token%20token&scope=openid%20profile&redirect_uri={redirect}&nonce=n1&state=csrf-42");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            var location = response.Headers.Location.OriginalString;
            Assert.StartsWith(redirect + "#", location);
            return location.Substring(location.IndexOf('#') + 1).Split('&').Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => x[1]);
        }

        [Fact]
        public async Task SignInAndTheFirstLoginCallsFindTheSeededUserCompanyAndTech()
        {
            var root = await _client.GetStringAsync("");
            Assert.Contains("data-configuration=\"{&quot;auth0Enabled&quot;:false}\"", root);

            var fragment = await Authorize();
            Assert.Equal("csrf-42", fragment["state"]);
            var identity = Payload(fragment["id_token"]);
            Assert.Equal(10, (int)identity["uid"]);
            Assert.Equal(1, (int)identity["cid"]);
            Assert.Equal("10.24.0.0", (string)identity["cver"]);
            Assert.True((long)Payload(fragment["access_token"])["exp"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            Assert.False(string.IsNullOrEmpty((string)Payload(fragment["access_token"])["session"]));

            var page = new[] { "top=10000", "skip=0", "inlinecount=allpages" };
            Assert.Equal(new[] { 1 }, Ids((await Get(Request("Company", new[] { "filter=Id eq 1" }.Concat(page).ToArray()))).Body));
            Assert.Single(Ids((await Get(Request("CompanyUser", new[] { "filter=CompanyId eq 1 and UserId eq 10" }.Concat(page).ToArray()))).Body));
            var techs = (await Get(Request("ServiceTech", "filter=EmployeeId eq 10 and IsActive eq true and IsDeleted eq false", "inlinecount=allpages", "skip=0", "top=10000"))).Body;
            Assert.Equal(new[] { 5 }, Ids(techs));
            Assert.Equal(1, (int)techs["d"]["__count"]);

            var fields = (await Get(Request("UserDefinedField", new[] { "select=*,UserDefinedType/CodeNumber", "expand=UserDefinedType", "filter=ShowOnMobile eq true" }.Concat(page).ToArray()))).Body;
            Assert.Contains(fields["d"]["results"].AsArray(), x => (string)x["UserDefinedType"]["CodeNumber"] == "SIGNATURE" && (string)x["TableName"] == "Order");
            var version = (await Get(Request("CompanySystemVersion/?Id=1"))).Body;
            Assert.Equal(24, (int)version["d"]["results"]["MinorVersion"]);
        }

        [Fact]
        public async Task FilteredExpandedGetsReturnExactlyTheMatchingRows()
        {
            // The technician's open appointments, through the status link.
            var appointments = (await Get(Request("Appointment", "filter=AssignedTechId eq 5 and AppointmentStatus/Closed eq false and AppointmentStatus/ShowOnMobile eq true", "select=*", "inlinecount=allpages", "skip=0", "top=10000"))).Body;
            Assert.Equal(new[] { 1, 2, 3 }, Ids(appointments));

            // ids=[..] with a two-level expand of child lists.
            var customers = (await Get(Request("Customer?ids=[2]", "select=*,CustomerContact/*,CustomerContact/ContactInfo", "expand=CustomerContact/ContactInfo", "top=10000"))).Body;
            var contact = customers["d"]["results"][0]["CustomerContact"].AsArray().Single();
            Assert.Equal("Carl", (string)contact["FirstName"]);
            Assert.Equal(new[] { "555-0201" }, contact["ContactInfo"].AsArray().Select(x => (string)x["Value"]));
            Assert.Null(customers["d"]["__count"]);

            // The tech path through child lists (Order/Appointment) with "any" meaning, upper-case OR, parentheses.
            var lines = (await Get(Request("OrderLine", "filter=OrderSegment/Order/Appointment/AssignedTechId eq 5 and OrderSegment/Order/Appointment/AppointmentStatus/Closed eq false and (LineType eq ServiceTech OR LineType eq 'Task')"))).Body;
            Assert.Equal(new[] { 2, 4 }, Ids(lines));

            // Literal forms: invariant quoted dates, unquoted ISO, True, null, startswith, parent path.
            var tomorrow = DateTime.Today.AddDays(1).ToUniversalTime();
            Assert.Equal(new[] { 3, 5 }, Ids((await Get(Request("Appointment", $"filter=ScheduledDateTime ge '{tomorrow:MM/dd/yyyy h:mm:ss tt}' and Dispatched ne null"))).Body).OrderBy(x => x).ToArray());
            Assert.Equal(new[] { 1 }, Ids((await Get(Request("ActualTime", $"filter=StartDateTime eq {DateTime.Today.AddDays(-1).AddHours(13).ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ} and ServiceTechId eq 5"))).Body));
            Assert.Equal(new[] { 1 }, Ids((await Get(Request("Equipment/", "top=25", "filter=startswith(Serial, 'SN-1') AND InventoryId eq 2 AND SiteId ne 3 AND ParentEquipmentId eq null ", "expand=Site,Site/OwningCustomer,Inventory"))).Body));
            Assert.Equal(new[] { 3 }, Ids((await Get(Request("Equipment", "filter=Site/OwningCustomer/IsActive eq True and Site/OwningCustomer/CustomerName eq 'Blue Lake Clinic'"))).Body));

            // Two $filter parameters are both applied; $top and $skip page after counting.
            var paged = (await Get(Request("Appointment?$filter=AssignedTechId eq 5", "inlinecount=allpages", "skip=1", "top=2", "filter=Dispatched eq true"))).Body;
            Assert.Equal(4, (int)paged["d"]["__count"]);
            Assert.Equal(new[] { 2, 3 }, Ids(paged));
        }

        [Fact]
        public async Task PostAssignsAnIdThatGetFindsPatchChangesAFieldDeleteMovesItToDeleted()
        {
            var posted = await Send(HttpMethod.Post, Request("OrderLine"), "{\"OrderSegmentId\":2,\"LineType\":\"ServiceTech\",\"ServiceTechId\":5,\"Quantity\":1.0}");
            Assert.Equal(HttpStatusCode.OK, posted.Status);
            int id = (int)posted.Body["d"]["results"];
            Assert.True(id > 5);

            var found = (await Get(Request($"OrderLine/{id}", "select=InspectionResultId"))).Body;
            Assert.Equal(2, (int)found["d"]["results"]["OrderSegmentId"]);
            Assert.Contains(id, Ids((await Get(Request("OrderLine", "filter=OrderSegment/Order/Appointment/AssignedTechId eq 5"))).Body));

            var patched = await Send(new HttpMethod("PATCH"), Request("OrderLine"), $"{{\"Id\":{id},\"Quantity\":2.5}}");
            Assert.Equal(id, (int)patched.Body["d"]["results"]);
            Assert.Equal(2.5, (double)(await Get(Request($"OrderLine/{id}"))).Body["d"]["results"]["Quantity"]);

            Assert.Equal(id, (int)(await Send(HttpMethod.Delete, Request($"OrderLine/{id}"))).Body["d"]["results"]);
            var gone = await Get(Request($"OrderLine/{id}"));
            Assert.Equal(HttpStatusCode.NotFound, gone.Status);
            Assert.Equal("NotFoundException", (string)gone.Body["Errors"]["General"][0]["Error"]);
            Assert.Equal(new[] { id }, Ids((await Get(Request("OrderLine/DELETED", "inlinecount=allpages", "top=250", "skip=0", $"filter=OrderSegment/Order/Appointment/AssignedTechId eq 5 and DeletedDateTime ge '{DateTime.UtcNow.AddMinutes(-5):MM/dd/yyyy h:mm:ss tt}'", "select=Id"))).Body));
            Assert.Contains(id, Ids((await Get(Request("OrderLine/All"))).Body));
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
        public async Task SpecialActionsWorkOnTheStore()
        {
            // A new order at a site comes back with its number and first segment.
            var order = (await Send(HttpMethod.Post, Request("Order/OrderFromSiteId/3", "expand=OrderSegment"), "{\"SiteId\":3,\"Description\":\"Leak\"}")).Body["d"]["results"];
            Assert.Equal("1005", (string)order["OrderNumber"]);
            Assert.Equal(2, (int)order["CustomerId"]);
            Assert.Equal((int)order["Id"], (int)order["OrderSegment"][0]["OrderId"]);

            // Reopen puts a completed order back to OPEN.
            await Send(HttpMethod.Post, Request("Order/Reopen/4"), "\"\"");
            Assert.Equal(1, (int)(await Get(Request("Order", "filter=Id eq 4", "select=Id,OrderStatusId"))).Body["d"]["results"][0]["OrderStatusId"]);

            // An uploaded file is an attachment whose bytes come back with their type.
            using var upload = new HttpRequestMessage(HttpMethod.Post, Request("Attachment/Upload"));
            upload.Headers.TryAddWithoutValidation("Authorization", "Bearer " + await AccessToken());
            var file = new ByteArrayContent(new byte[] { 1, 2, 3 });
            file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            upload.Content = new MultipartFormDataContent { { new StringContent("signature", Encoding.UTF8), "Description" }, { file, "files", "sig.png" } };
            var uploaded = JsonNode.Parse(await (await _client.SendAsync(upload)).Content.ReadAsStringAsync());
            int attachmentId = (int)uploaded["d"]["results"][0];
            using var download = new HttpRequestMessage(HttpMethod.Get, Request($"Attachment/GetAttachment/{attachmentId}"));
            download.Headers.TryAddWithoutValidation("Authorization", "Bearer " + await AccessToken());
            using var bytes = await _client.SendAsync(download);
            Assert.Equal("application/octet-stream", bytes.Content.Headers.ContentType.MediaType);
            Assert.Equal(new byte[] { 1, 2, 3 }, await bytes.Content.ReadAsByteArrayAsync());

            // The inspection post gives a guid; the ping answers the new result's id; the tree is stored.
            var guid = (string)(await Send(HttpMethod.Post, Request("InspectionResult/LongRunningPost"),
                "{\"InspectionId\":1,\"CompletedTechId\":5,\"InspectionPageResult\":[{\"InspectionPageId\":1,\"InspectionSectionResult\":[{\"InspectionSectionId\":1}]}]}")).Body["d"]["results"];
            int resultId = (int)(await Send(HttpMethod.Post, Request($"Executing/Ping?guid={guid}"))).Body["d"]["results"];
            var tree = (await Get(Request($"InspectionResult/?$filter=Id eq {resultId} OR Id eq -1", "expand=InspectionPageResult/InspectionSectionResult"))).Body;
            Assert.Single(tree["d"]["results"][0]["InspectionPageResult"][0]["InspectionSectionResult"].AsArray());

            var codes = (await Get(Request("Code/GetAllDictionary"))).Body["d"]["results"];
            Assert.Equal(7, codes["AppointmentStatus"].AsArray().Count);
            Assert.Empty(codes["WarrantyType"].AsArray());
        }
    }
}
