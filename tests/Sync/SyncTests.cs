/*
 * Runs the client's sync code end to end against an in-process server that listens on a port the
 * OS picks. SignedInClient is an xUnit class fixture. It signs in once through the server's
 * authorize endpoint and copies the tokens and company into the app settings and the service
 * singleton. It then opens and seeds the company database and pulls settings and user-defined
 * fields. Every test in SyncTests reuses that state and the same database, so rows one test adds
 * can be seen by another. The fixture's Refuse hook makes chosen requests fail with a 500 while it
 * is set, and tests clear it in finally so later requests reach the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Common;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Common.WebService;
using ServicePro.Tests.CommonData;
using Microsoft.AspNetCore.Builder;
using Server;
using Xunit;
using Task = System.Threading.Tasks.Task;

namespace ServicePro.Tests.Sync
{
    /// <summary>
    /// The sync engine against the web API stand-in, in-process on a free loopback port. The
    /// client is signed in and set up the way the login code does it: the service gets the
    /// address, tokens and company, the company database is opened and holds the user, company
    /// and company user, and settings, options and user-defined fields come down through the sync
    /// controller before the permission mode is chosen.
    /// </summary>
    public sealed class SignedInClient : IAsyncLifetime
    {
        /// <summary>
        /// The platform's handler, which the app head registers; here a plain one, save that a
        /// request the test refuses is answered with a server error, as a failing server does.
        /// </summary>
        sealed class LoopbackMessageHandler : IPelravelMessageHandler
        {
            /// <summary>
            /// The fixture whose Refuse hook is read on each request, so a test can change the hook
            /// after the handler has been built.
            /// </summary>
            readonly SignedInClient _client;

            public LoopbackMessageHandler(SignedInClient client) => _client = client;

            /// <summary>
            /// Sits in front of a real HttpClientHandler. When Refuse returns true, the request
            /// never goes out and a 500 with a JSON error body comes back instead, with
            /// RequestMessage set to the refused request.
            /// </summary>
            sealed class Refusing : DelegatingHandler
            {
                readonly SignedInClient _client;

                public Refusing(SignedInClient client, HttpMessageHandler inner) : base(inner) => _client = client;

                /// <summary>
                /// Refuse is read at send time. A null hook yields null, which is not true, so the
                /// request passes through.
                /// </summary>
                protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                    _client.Refuse?.Invoke(request) == true
                        ? Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError) { RequestMessage = request, Content = new StringContent("{\"Message\":\"Server error\",\"Errors\":{\"General\":[],\"Validation\":[]}}", System.Text.Encoding.UTF8, "application/json") })
                        : base.SendAsync(request, cancellationToken);
            }

            public HttpMessageHandler GetHandler() => new Refusing(_client, new HttpClientHandler());

            public HttpMessageHandler GetHandler(bool shouldAutoRedirect, int? maxConnectionPerServer = null) =>
                new Refusing(_client, new HttpClientHandler { AllowAutoRedirect = shouldAutoRedirect });

            public WebProxy GetProxyInfo() => null;
        }

        public WebApplication Server { get; private set; }
        public string Url { get; private set; }
        /// <summary>
        /// The id of the single active technician row found on the server for the signed-in user.
        /// </summary>
        public int TechId { get; private set; }
        /// <summary>
        /// Taken from the uid claim of the id token.
        /// </summary>
        public int UserId { get; private set; }
        /// <summary>Requests the server is to fail while this is set.</summary>
        public Func<HttpRequestMessage, bool> Refuse { get; set; }
        /// <summary>
        /// Opened in InitializeAsync and disposed in DisposeAsync. Its builder registers the
        /// loopback handler, so clients made from that registration pass through Refusing.
        /// </summary>
        CompanyDatabase _database;

        public async Task InitializeAsync()
        {
            _database = new CompanyDatabase(b => b.RegisterInstance<IPelravelMessageHandler>(new LoopbackMessageHandler(this)));
            // Port 0 lets the OS choose a free port, and the real address is then read back from
            // the running server.
            Server = await ServerHost.Start(0);
            Url = ServerHost.Url(Server);

            // Signing in on the sign-in page (its form, with the seeded user filled in) redirects with the
            // tokens, as the app's web view reads them.
            using var web = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(Url + "/") };
            // Auto-redirect is off so the redirect itself can be read. With the implicit-flow
            // response type, both tokens arrive in the fragment of the Location header.
            using var redirect = await web.PostAsync($"identity/connect/authorize?client_id=spm&response_type=id_token%20token&scope=openid%20profile&redirect_uri={Url}/Mobile/Login&nonce=n&state=s",
                new FormUrlEncodedContent(new Dictionary<string, string> { ["email"] = "tech@example.test" }));
            var location = redirect.Headers.Location.OriginalString;
            // Takes the text after '#', splits it on '&', and splits each pair on its first '='
            // only. For example, 'a=1&b=x=y' gives a→1 and b→x=y. Values are not URL-decoded.
            var fragment = location.Substring(location.IndexOf('#') + 1).Split('&').Select(x => x.Split('=', 2)).ToDictionary(x => x[0], x => x[1]);
            var identity = Payload(fragment["id_token"]);
            var access = Payload(fragment["access_token"]);
            // Claims are read straight from the token payloads: uid, cid and cver from the id
            // token, and the session from the access token below.
            UserId = (int)identity["uid"];
            var companyId = (int)identity["cid"];

            var appSettings = DependencyManager.GetService<IAppSettings>();
            appSettings.Url = Url;
            // The stored access token already holds the 'Bearer ' scheme prefix, and this same
            // string is handed to the service as its authorization token.
            appSettings.AccessToken = "Bearer " + fragment["access_token"];
            appSettings.LastLoggedInCompanyId = companyId;
            appSettings.LastLoggedInUserId = UserId;
            appSettings.SessionToken = (string)access["session"];

            RENTADEXService.Instance.CompanyVersionNumber = (string)identity["cver"];
            RENTADEXService.Instance.SetUrlWithTimeout(appSettings.Url, 60000);
            RENTADEXService.Instance.SessionToken = appSettings.SessionToken;
            RENTADEXService.Instance.AuthorizationToken = appSettings.AccessToken;
            RENTADEXService.Instance.CompanyId = companyId;
            // Called once the address, session, tokens and company are all set on the service.
            RENTADEXService.Instance.CreateClient(true);

            await _database.Open(appSettings.Url.ToLower().Replace("http://", string.Empty).Replace("https://", string.Empty));
            // Single throws unless exactly one row matches, so setup stops at once if the seeded
            // company, company user or active technician is missing or duplicated.
            var company = (await RENTADEXService.Instance.GetAllFilteredFromServer<Company>($"Id eq {companyId}")).Single();
            var companyUser = (await RENTADEXService.Instance.GetAllFilteredFromServer<CompanyUser>($"CompanyId eq {companyId} and UserId eq {UserId}")).Single();
            var tech = (await RENTADEXService.Instance.GetAllFilteredFromServer<ServiceTech>($"EmployeeId eq {UserId} and IsActive eq true")).Single();
            // The four rows are written in one transaction, and the user row carries only its id.
            // The technician uses InsertOrReplace, so a row with the same key is replaced rather
            // than clashing.
            await DM.CDB.RunInTransactionAsync(c =>
            {
                c.Insert(new User { Id = UserId });
                c.Insert(company);
                c.Insert(companyUser);
                c.InsertOrReplace(tech);
            });

            // The technician id is copied to the service and the settings only after the rows are
            // stored.
            TechId = tech.Id;
            RENTADEXService.Instance.LoggedInTechId = TechId;
            RENTADEXService.Instance.LoggedInUserId = UserId;
            appSettings.LastLoggedInTechId = TechId;

            // User-defined fields, field visibility, and options and settings are pulled before
            // settings are reloaded, so the reload reads what came down. The permission mode is
            // then chosen from the reloaded flag: options are used unless roles and rights is
            // configured.
            await SyncDataController.Instance.CollectAndSaveUserDefinedFieldsAndValues(CancellationToken.None);
            await SyncDataController.Instance.SyncFieldVisibilitySettings(CancellationToken.None);
            await SyncDataController.Instance.SyncOptionsAndSettings(CancellationToken.None);
            await SettingsAbstraction.ReloadSettings();
            PermissionManager.Instance.ShouldUseOptions = !SettingsAbstraction.Instance.UseRolesAndRightsConfiguration;
        }

        /// <summary>
        /// Decodes the middle, payload segment of a JWT. Base64url's '-' and '_' become '+' and
        /// '/', then '=' pads the length to a multiple of four. For example, a 10-character part
        /// gets (4 - 10 % 4) % 4 = 2 pad characters, and an 8-character part gets 0.
        /// </summary>
        static JsonObject Payload(string token)
        {
            var part = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            return JsonNode.Parse(Convert.FromBase64String(part.PadRight(part.Length + (4 - part.Length % 4) % 4, '='))).AsObject();
        }

        /// <summary>
        /// Undoes InitializeAsync: the database is disposed, then the server is stopped and
        /// disposed.
        /// </summary>
        public async Task DisposeAsync()
        {
            _database.Dispose();
            await Server.StopAsync();
            await Server.DisposeAsync();
        }
    }

    /// <summary>
    /// Joining the DependencyManager collection makes these tests run one at a time with the others
    /// in it. They share the MainSync, SyncDataController and service singletons and the static
    /// DM.CDB database.
    /// </summary>
    [Collection(nameof(DependencyManager))]
    public class SyncTests : IClassFixture<SignedInClient>
    {
        readonly SignedInClient _client;

        public SyncTests(SignedInClient client) => _client = client;

        /// <summary>
        /// Records each sync event name in arrival order and keeps failed-request exceptions in a
        /// separate list, so tests can assert the exact sequence. Backgrounding and resuming are
        /// ignored.
        /// </summary>
        sealed class Subscriber : ISyncSubscriber
        {
            public List<string> Events { get; } = new List<string>();
            public List<FailedRequestException> FailedRequests { get; } = new List<FailedRequestException>();
            public void StartedSync() => Events.Add(nameof(StartedSync));
            public void EndedSync(bool hideNotification = false) => Events.Add(nameof(EndedSync));
            public void FailedInvalidToken() => Events.Add(nameof(FailedInvalidToken));
            public void SyncException(Exception e) => Events.Add(nameof(SyncException));
            public void SyncFailed() => Events.Add(nameof(SyncFailed));
            public void FailedRequest(FailedRequestException e) => FailedRequests.Add(e);
            public void AppBackgrounding() { }
            public void AppResuming() { }
        }

        [Fact]
        public async Task AFullSyncFillsTheTechniciansAppointmentsOrdersSegmentsAndLines()
        {
            var subscriber = new Subscriber();
            // Subscribed only around the run and removed in finally, so a failing run does not
            // leave this subscriber on the singleton for later tests.
            MainSync.Instance.Subscribe(subscriber);
            try
            {
                // Setup takes the technician and user rows that the fixture stored locally.
                MainSync.Instance.Setup(await DM.CDB.GetByIdAsync<ServiceTech>(_client.TechId), await DM.CDB.GetByIdAsync<User>(_client.UserId));
                await MainSync.Instance.Run();
            }
            finally
            {
                MainSync.Instance.Unsubscribe(subscriber);
            }

            // Only StartedSync then EndedSync may appear. Any failure, token or exception event
            // would add an entry and break the equality.
            Assert.Equal(new[] { nameof(ISyncSubscriber.StartedSync), nameof(ISyncSubscriber.EndedSync) }, subscriber.Events);
            Assert.False(MainSync.Instance.SyncRunning);
            // Open appointments shown on mobile only: 4 is closed, 5 is hidden.
            Assert.Equal(new[] { 1, 2, 3, 400 }, (await DM.CDB.Table<Appointment>().ToListAsync()).Select(x => x.Id).OrderBy(x => x));
            Assert.Equal(new[] { 1, 2, 3 }, (await DM.CDB.Table<Order>().ToListAsync()).Select(x => x.Id).OrderBy(x => x));
            // Segments and lines of those orders, not those of order 4 (segment 4, line 5); the
            // other test may have added a segment of its own.
            var segments = (await DM.CDB.Table<OrderSegment>().ToListAsync()).Select(x => x.Id).ToList();
            // The ids found form the superset here, so segments 1, 2 and 3 must all be present
            // while extra ids are allowed.
            Assert.Subset(segments.ToHashSet(), new HashSet<int> { 1, 2, 3 });
            Assert.DoesNotContain(4, segments);
            var lines = (await DM.CDB.Table<OrderLine>().ToListAsync()).Select(x => x.Id).ToList();
            Assert.Subset(lines.ToHashSet(), new HashSet<int> { 1, 2, 3, 4 });
            Assert.DoesNotContain(5, lines);
            Assert.Contains(await DM.CDB.Table<OrderNote>().ToListAsync(), x => x.Id == 1 && x.Contents == "Customer reports warm air since Monday.");
        }
    

        /// <summary>
        /// Fetches one row by id through the server's filter query. SingleOrDefault gives null when
        /// nothing matches and throws if more than one row does.
        /// </summary>
        static async Task<T> OnServer<T>(int id) where T : class, ISQLiteModel =>
            (await RENTADEXService.Instance.GetAllFilteredFromServer<T>($"Id eq {id}")).SingleOrDefault();

        /// <summary>
        /// Builds a pending field edit with no old value; its ValueType is looked up from the
        /// entity type and field name.
        /// </summary>
        static LocalChange Change(string entityType, int entityId, string field, string newValue) =>
            new LocalChange(entityId, entityType, field, null, newValue) { ValueType = EntityHelpers.GetValueType(entityType, field) };

        [Fact]
        public async Task AnEditAndANewSegmentGoUpAndTheSegmentTakesTheServersId()
        {
            var order = await OnServer<Order>(2);
            await DM.CDB.InsertOrReplaceAsync(order);
            await DM.CDB.SaveLocalChangeAsync(Change(nameof(Order), 2, nameof(Order.Description), "Freezer alarm, door seal torn"));
            // Negative ids mark rows made on the device. The new line points at segment -7, so
            // after upload it must follow the segment to the id the server assigns.
            var segment = new OrderSegment { Id = -7, OrderId = 2, Description = "Replace door seal", LastUpdatedDateTime = DateTime.UtcNow };
            await DM.CDB.InsertAsync(segment);
            await DM.CDB.InsertAsync(new OrderLine { Id = -8, OrderSegmentId = -7, LineType = "Inventory", InventoryId = 1 });

            var subscriber = new Subscriber();
            SyncDataController.Instance.Subscribe(subscriber);
            try
            {
                // Runs the transactional sync for the fixture's technician, which must send the
                // pending edit and the new segment and line.
                await SyncDataController.Instance.RunTransactionalDataSync(_client.TechId);
            }
            finally
            {
                SyncDataController.Instance.Unsubscribe(subscriber);
            }

            Assert.Equal(new[] { nameof(ISyncSubscriber.StartedSync), nameof(ISyncSubscriber.EndedSync) }, subscriber.Events);
            Assert.Equal("Freezer alarm, door seal torn", (await OnServer<Order>(2)).Description);
            // Once uploaded, the edit is gone from the local change queue.
            Assert.Empty(await DM.CDB.Table<LocalChange>().Where(x => x.EntityType == nameof(Order) && x.EntityId == 2).ToListAsync());

            // Found by its description, because its id changed from -7 to a positive server id.
            var local = (await DM.CDB.Table<OrderSegment>().Where(x => x.Description == "Replace door seal").ToListAsync()).Single();
            Assert.True(local.Id > 0);
            Assert.Equal(2, (await OnServer<OrderSegment>(local.Id)).OrderId);
            // Excluding segment 1 leaves just the new inventory line, whose segment id must now
            // equal the segment's server id instead of -7.
            Assert.Equal(local.Id, (await DM.CDB.Table<OrderLine>().Where(x => x.InventoryId == 1 && x.OrderSegmentId != 1).ToListAsync()).Single().OrderSegmentId);
        }

        [Fact]
        public async Task APullToRefreshFetchesTheRecordsAListIsMissingAndEndsThePull()
        {
            // Removes appointment 2 locally, so the refresh has a missing record to fetch.
            await DM.CDB.ExecuteAsync("DELETE FROM Appointment WHERE Id = 2");
            // As SyncHelper starts a pull: no other sync may run meanwhile.
            SyncDataController.Instance.SyncRunning = true;

            await SyncDataController.Instance.AppointmentListScreenPullToRefresh(new List<int> { 2 });

            // The pull clears SyncRunning when it finishes, releasing the flag set above.
            Assert.False(SyncDataController.Instance.SyncRunning);
            // The refetched appointment is back, still tied to order 2.
            Assert.Equal(2, (await DM.CDB.GetByIdAsync<Appointment>(2)).OrderId);
        }

        [Fact]
        public async Task ASiteDetailWithNoAttachmentComesDownWithTheTechniciansSite()
        {
            // Site 1, order 1 and appointment 1 are copied down first, so the technician has that
            // site locally when the site-details chain runs.
            await DM.CDB.InsertOrReplaceAsync(await OnServer<Site>(1));
            await DM.CDB.InsertOrReplaceAsync(await OnServer<Order>(1));
            await DM.CDB.InsertOrReplaceAsync(await OnServer<Appointment>(1));
            // Stored with its AttachmentId null, so the web API expands its Attachment as null.
            var detail = new SiteDetails { SiteId = 1, DetailsId = 1, Comments = "Gate code 1234" }.GetPost();
            detail[nameof(SiteDetails.AttachmentId)] = null;
            // The server's id for the new detail is read from the post result and used to find the
            // local copy.
            var detailId = (await RENTADEXService.Instance.PostItem(nameof(SiteDetails), detail, nameof(SiteDetails))).Data.Results;

            // The chain runs once and is disposed after; its effect is checked only through the
            // local table.
            using (var chain = new StaticSyncChain<SiteDetails>(SyncChainIdentifier.SiteDetails))
            {
                await chain.Execute();
            }

            Assert.Equal("Gate code 1234", (await DM.CDB.GetByIdAsync<SiteDetails>(detailId)).Comments);
        }

        [Fact]
        public async Task AChangeTheServerRefusesLeavesASyncErrorRowAndTellsTheSubscribers()
        {
            // Order 999 has no row on the server, so the PATCH for its description is refused.
            var change = Change(nameof(Order), 999, nameof(Order.Description), "No such order");
            await DM.CDB.SaveLocalChangeAsync(change);

            var subscriber = new Subscriber();
            MainSync.Instance.Subscribe(subscriber);
            try
            {
                // Only this one change is uploaded; no full sync runs.
                await MainSync.Instance.UploadChange(change);
            }
            finally
            {
                MainSync.Instance.Unsubscribe(subscriber);
            }

            // Single: exactly one error row is written for the refused change.
            var error = (await DM.CDB.Table<SyncError>().Where(x => x.EntityId == 999).ToListAsync()).Single();
            Assert.Equal(nameof(Order), error.EntityType);
            Assert.Equal("PATCH", error.RequestMethod);
            // The failed request reported to the subscriber carries the same SyncError as its
            // attempt.
            Assert.Equal(999, ((SyncError)subscriber.FailedRequests.Single().RequestAttempt).EntityId);
        }

        /// <summary>
        /// An inspection posted while its order line's check fails (the server errs on it after the
        /// ping gave the new id) is linked on the next run to that server id, not to its local one.
        /// </summary>
        [Fact]
        public async Task AnInspectionWhoseLineCheckFailedIsLinkedToItsServerIdOnTheNextRun()
        {
            var line = await OnServer<OrderLine>(3);
            line.InspectionResultId = -61;
            await DM.CDB.InsertOrReplaceAsync(line);
            await DM.CDB.InsertAsync(new InspectionResult { Id = -61, InspectionId = 1, CompletedDateTime = DateTime.UtcNow });

            _client.Refuse = x => x.Method == HttpMethod.Get && x.RequestUri.AbsolutePath.EndsWith("/OrderLine/3");
            try
            {
                await new InspectionResultPostComponent().Run(CancellationToken.None);
            }
            finally
            {
                _client.Refuse = null;
            }
            await new InspectionResultPostComponent().Run(CancellationToken.None);

            // A null link reads as 0, and ?. turns a missing server row into a null InspectionId,
            // so a lost link fails the equality instead of throwing.
            var resultId = (await DM.CDB.GetByIdAsync<OrderLine>(3)).InspectionResultId.GetValueOrDefault();
            Assert.Equal(1, (await OnServer<InspectionResult>(resultId))?.InspectionId);
        }

        /// <summary>
        /// A question whose photo has not gone up and that hangs under no section is kept back on
        /// its own: the other inspections still go up.
        /// </summary>
        [Fact]
        public async Task AQuestionWithAnUnsentPhotoAndNoSectionLetsTheOtherInspectionsGoUp()
        {
            // Question result -71 holds photo -72, which has not gone up, and has no section.
            await DM.CDB.InsertAsync(new InspectionQuestionResult { Id = -71, InspectionQuestionId = 1, AttachmentId = -72 });
            var line = await OnServer<OrderLine>(4);
            line.InspectionResultId = -81;
            await DM.CDB.InsertOrReplaceAsync(line);
            // Result -81 for inspection 400 must still post despite the held-back question.
            await DM.CDB.InsertAsync(new InspectionResult { Id = -81, InspectionId = 400, CompletedDateTime = DateTime.UtcNow });

            await new InspectionResultPostComponent().Run(CancellationToken.None);

            var resultId = (await DM.CDB.GetByIdAsync<OrderLine>(4)).InspectionResultId.GetValueOrDefault();
            Assert.Equal(400, (await OnServer<InspectionResult>(resultId))?.InspectionId);
        }

        /// <summary>
        /// A sync stopped once an inspection has gone up, while its server id is still awaited,
        /// ends quietly; and an order's inspection whose fetch back fails stays linked to its
        /// server id, the run ending quietly too.
        /// </summary>
        [Fact]
        public async Task AnInspectionRunStoppedOrWhoseFetchBackFailsEndsQuietly()
        {
            // Segment 1 is copied down so the new line -91 has a local parent.
            await DM.CDB.InsertOrReplaceAsync(await OnServer<OrderSegment>(1));
            await DM.CDB.InsertAsync(new OrderLine { Id = -91, OrderSegmentId = 1, LineType = "Inspection", InspectionId = 1, InspectionResultId = -92 });
            await DM.CDB.InsertAsync(new InspectionResult { Id = -92, InspectionId = 1, CompletedDateTime = DateTime.UtcNow });

            using var stop = new CancellationTokenSource();
            // Cancels the token as the long-running post goes out, stopping the first run after
            // the upload. Every GET of the InspectionResult collection fails during both runs.
            _client.Refuse = x =>
            {
                if (x.RequestUri.AbsolutePath.EndsWith("/InspectionResult/LongRunningPost"))
                    stop.Cancel();
                return x.Method == HttpMethod.Get && x.RequestUri.AbsolutePath.EndsWith("/InspectionResult/");
            };
            try
            {
                // Record.ExceptionAsync returns null when the call completes without throwing, so
                // each run, cancelled or not, must end without an exception.
                Assert.Null(await Record.ExceptionAsync(() => new InspectionResultPostComponent().Run(stop.Token)));
                Assert.Null(await Record.ExceptionAsync(() => new InspectionResultPostComponent(1).Run(CancellationToken.None)));
            }
            finally
            {
                _client.Refuse = null;
            }

            // Line -91 keeps its local id, while its result link must point at a server result for
            // inspection 1.
            var resultId = (await DM.CDB.GetByIdAsync<OrderLine>(-91)).InspectionResultId.GetValueOrDefault();
            Assert.Equal(1, (await OnServer<InspectionResult>(resultId))?.InspectionId);
        }
    }
}
