/*
 * Wraps one shared HttpClient for calls to a JSON service. CreateClient builds it with a base
 * address and a set of identity, token and version headers copied from this object's properties,
 * and every send path uses it together with the static SPCancellationTokenSource. Typed calls go
 * through RENTADEXSend, which rebuilds the request from a factory on each attempt, parses an
 * OpenDataResponse body, retries transient failures after a delay, and raises Unauthorized,
 * SyncErrored or SyncFailed for failed status codes. Byte downloads, struct results and an
 * HTML-embedded auth configuration have their own retrying send methods. The batch helpers split
 * id lists into several requests sent at once through RENTADEXService.Instance and merge the
 * successful results.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using HtmlAgilityPack;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json;

#endregion

namespace Common.WebService
{
    /// <summary>
    /// _client and SPCancellationTokenSource are static, so every instance shares one client and
    /// one cancellation state. Tokens and ids are per instance and reach the wire only when that
    /// instance calls CreateClient, since the send methods read _client and the token source
    /// directly.
    /// </summary>
    public class ServiceProHttpClient
    {
        // Responses that take longer than a minute don't appear to be successful very many times
        public const int DefaultTimeout = 60000;

        /// <summary>
        /// Cancelling this source stops in-flight and later sends on every instance until
        /// ResetTokenOnClient or CreateClient replaces it. The send methods cancel it themselves
        /// when a failure happens while ConnectivityHelper reports offline.
        /// </summary>
        public static CancellationTokenSource SPCancellationTokenSource { get; private set; }

        /// <summary>
        /// CreateClient always calls this with true to get each new client.
        /// </summary>
        private readonly Func<bool, HttpClient> _clientFactory;
        protected static HttpClient _client;

        /// <summary>
        /// MinValue means no timeout was set; CreateClient then uses 100 seconds.
        /// </summary>
        private TimeSpan _mobileTimeout = TimeSpan.MinValue;

        /// <summary>
        /// Thread-safe lazy creation, so concurrent first reads of Serializer still share a single
        /// JSONSerializer.
        /// </summary>
        private Lazy<ISerializer> _serializer = new Lazy<ISerializer>(() => {
            return new JSONSerializer();
        }, true);

        private string _authorizationToken = string.Empty;
        private string _mobileToken = string.Empty;
        private string _sessionToken = string.Empty;

        /// <summary>
        /// Header names that CreateClient adds as defaults to every request.
        /// </summary>
        private const string SyncingTechIdName = "Syncing-Tech-Id";
        private const string SyncingUserIdName = "Syncing-User-Id";
        private const string CompanyIdName = "CompanyId";
        private int? _companyId;

        private const string ServiceTechIdName = "Service-Tech-Id";
        private int? _serviceTechId;

        private const string AuthTokenName = "Authorization";
        private const string MobileTokenName = "Mobile-Token";
        private const string SessionTokenName = "Session-Token";
        private const string MobileVersionName = "Mobile-Version";
        private string _mobileVersion = string.Empty;

        private const string CompanyVersionNumberName = "Company-Version";
        private string _companyVersionNumber = string.Empty;
        private int? _easyVersion;

        /// <summary>
        /// Mirrors the most recent LoggedInTechId set on any instance, so static code can read it.
        /// </summary>
        protected static int? StaticLoggedInTechId;
        private int? _loggedInTechId;

        private const string UsingNewSync = "Using-New-Sync";

        public ISerializer Serializer { get { return _serializer.Value; } }

        /// <summary>
        /// Raised by RENTADEXSend on a 401 response; exceptions thrown by subscribers are
        /// swallowed.
        /// </summary>
        public event EventHandler Unauthorized;

        /// <summary>
        /// Raised for 500, 502, 504 and 403 failures unless the body says not authorized, and
        /// whenever a send ends with no response at all.
        /// </summary>
        public event EventHandler SyncFailed;
        /// <summary>
        /// Raised only through the action handed to SyncErrorHandlerHelper.HandleFailedRequest.
        /// </summary>
        public event EventHandler SyncErrored;

        /// <summary>
        /// Replaced with a new Guid by each send, so it holds the id of the latest request from
        /// this instance.
        /// </summary>
        public Guid CorrelationId { get; set; }

        /// <summary>
        /// Swaps a cancelled shared source for a fresh one so sends work again. It returns true
        /// only when a swap happened and leaves an uncancelled source alone.
        /// </summary>
        public bool ResetTokenOnClient()
        {
            if (SPCancellationTokenSource.IsCancellationRequested)
            {
                SPCancellationTokenSource.Dispose();
                SPCancellationTokenSource = new CancellationTokenSource();

                return true;
            }

            return false;
        }

        #region Initializers

        public ServiceProHttpClient(Func<bool, HttpClient> clientFactory)
        {
            // Only stores the factory; no client exists until CreateClient runs.
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        #endregion

        #region Headers

        /// <summary>
        /// Calls CreateClient without disposal, so it builds a client only when none exists; an
        /// existing client keeps its current headers.
        /// </summary>
        public void RestartClient()
        {
            CreateClient();
        }

        public void CancelPendingRequests()
        {
            _client.CancelPendingRequests();
        }

        public HttpRequestHeaders GetHeaders()
        {
            return _client.DefaultRequestHeaders;
        }

        /// <summary>
        /// Clears the token and the cached EasyVersion, then rebuilds the client so the shared
        /// default headers no longer carry the old token.
        /// </summary>
        public void Logout()
        {
            AuthorizationToken = null;
            _easyVersion = null;

            CreateClient(true);
        }

        /// <summary>
        /// Headers are copied from the properties once, here. Later property changes reach requests
        /// only after a rebuild with shouldDisposeCurrentClient set to true.
        /// </summary>
        public void CreateClient(bool shouldDisposeCurrentClient = false)
        {
            // An existing client is kept unless a rebuild is asked for.
            if (_client != null && !shouldDisposeCurrentClient)
            {
                return;
            }

            if (shouldDisposeCurrentClient && _client != null)
            {
                // In-flight sends on the old client are cancelled before it is disposed.
                _client.CancelPendingRequests();

                DestroyClient();
            }

            var client = _clientFactory(true);
            // A new source is made on every build, which also clears any cancellation left by an
            // offline failure.
            SPCancellationTokenSource = new CancellationTokenSource();

            // Without a base address the new client is not stored, so _client stays null; a
            // rebuild has already disposed and nulled the old one.
            if (BaseAddressString == null)
            {
                return;
            }

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(AcceptMethod));
            client.DefaultRequestHeaders.Connection.Add(ConnectionType);

            var baseUrl = BaseAddressString;
            // The trailing slash makes relative paths resolve under the base path: a base ending
            // in api with the path Customer/5 resolves to api/Customer/5 instead of replacing the
            // api segment.
            if (!String.IsNullOrEmpty(baseUrl) && !baseUrl.EndsWith("/"))
            {
                baseUrl += "/";
            }

            client.BaseAddress = new Uri(baseUrl);
            client.Timeout = MobileTimeout == TimeSpan.MinValue ? TimeSpan.FromSeconds(100) : MobileTimeout;

            client.DefaultRequestHeaders.TryAddWithoutValidation(CompanyVersionNumberName, CompanyVersionNumber);
            client.DefaultRequestHeaders.TryAddWithoutValidation(CompanyIdName, CompanyId?.ToString());
            client.DefaultRequestHeaders.TryAddWithoutValidation(AuthTokenName, AuthorizationToken);
            client.DefaultRequestHeaders.TryAddWithoutValidation(MobileTokenName, MobileToken);
            client.DefaultRequestHeaders.TryAddWithoutValidation(SessionTokenName, SessionToken);
            client.DefaultRequestHeaders.TryAddWithoutValidation(MobileVersionName, MobileVersion);

            client.DefaultRequestHeaders.TryAddWithoutValidation("RENTADEXDirty", "true");
            client.DefaultRequestHeaders.TryAddWithoutValidation("Disable-Deferreds", "true");

            client.DefaultRequestHeaders.TryAddWithoutValidation(SyncingTechIdName, LoggedInTechId?.ToString());
            client.DefaultRequestHeaders.TryAddWithoutValidation(SyncingUserIdName, LoggedInUserId.ToString());

            // Read once at build time; ResetNewSyncHeader refreshes this value on a live client.
            client.DefaultRequestHeaders.TryAddWithoutValidation(UsingNewSync, DependencyManager.GetService<IAppSettings>().UseNewSync.ToString());

            // The client is stored only after all of its headers are set.
            _client = client;
        }

        /// <summary>
        /// Leaves _client null until CreateClient runs again.
        /// </summary>
        public void DestroyClient()
        {
            if (_client == null)
            {
                return;
            }

            _client.Dispose();
            _client = null;
        }

        /// <summary>
        /// Static: while it is set, TryAddCorrelationHeaders adds it to every request from any
        /// instance.
        /// </summary>
        public static string GroupCorrelationId { get; set; }

        /// <summary>
        /// Read only by CreateClient, so a change takes effect only after the client is rebuilt.
        /// </summary>
        public string BaseAddressString { get; set; }

        public TimeSpan MobileTimeout
        {
            get
            {
                return _mobileTimeout;
            }
            set
            {
                _mobileTimeout = value;
            }
        }

        static string AcceptMethod { get { return "application/json"; } }

        static string ContentType { get { return "application/json"; } }

        static string ConnectionType { get { return "Keep-Alive"; } }

        public int? CompanyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                _companyId = value;
            }
        }

        public int? ServiceTechId
        {
            get
            {
                return _serviceTechId;
            }
            set
            {
                _serviceTechId = value;
            }
        }

        public string AuthorizationToken
        {
            get
            {
                return _authorizationToken;
            }
            set
            {
                _authorizationToken = value;
            }
        }

        public string MobileToken
        {
            get
            {
                return _mobileToken;
            }
            set
            {
                _mobileToken = value;
            }
        }

        public string SessionToken
        {
            get
            {
                return _sessionToken;
            }
            set
            {
                _sessionToken = value;
            }
        }

        public string MobileVersion
        {
            get
            {
                return _mobileVersion;
            }
            set
            {
                _mobileVersion = value;
            }
        }

        public string CompanyVersionNumber
        {
            get
            {
                return _companyVersionNumber;
            }
            set
            {
                _companyVersionNumber = value;
            }
        }

        protected int EasyVersion
        {
            get
            {
                if (_easyVersion != null)
                {
                    return (int)_easyVersion;
                }

                var verSplits = _companyVersionNumber.Split('.');

                if (verSplits.Length != 4)
                {
                    return 0;
                }

                var versionCode = verSplits.Select(x => Int32.Parse(x)).ToArray();

                _easyVersion = (versionCode[0] * 10000) + (versionCode[1] * 100) + versionCode[2];

                return (int)_easyVersion;
            }
        }

        public bool CompanyVersion24OrNewer()
        {
            // Under the EasyVersion packing, 102400 is version 10.24.0, so 10.23.99 (102399) gives
            // false and 10.24.0 gives true.
            return EasyVersion >= 102400;
        }

        public bool CompanyVersion22OrNewer()
        {
            // Under the EasyVersion packing, 102200 is version 10.22.0.
            return EasyVersion >= 102200;
        }

        public int? LoggedInTechId
        {
            get
            {
                return _loggedInTechId;
            }
            set
            {
                _loggedInTechId = value;
                StaticLoggedInTechId = value;
            }
        }

        /// <summary>
        /// Sent as the Syncing-User-Id header when the client is built; it is 0 when unset.
        /// </summary>
        public int LoggedInUserId { get; set; }

        public bool DeveloperModeIsEnabled { get; set; }

        #endregion

        #region Requests

        /// <summary>
        /// A null content object produces a request with no body rather than a serialized null.
        /// </summary>
        protected HttpRequestMessage GetRequest(Uri uri, HttpMethod method, object content)
        {
            return new HttpRequestMessage(method, uri)
            {
                Content = content == null ? null : GetStringContent(content)
            };
        }

        public MultipartFormDataContent GetMultipartContent(System.IO.Stream stream, Attachment a)
        {
            // The description goes in a UTF-8 text part, and the file goes in an octet-stream part
            // named files that carries the attachment file name.
            var multipartContent = new MultipartFormDataContent() 
            {
                { new StringContent(a.Description, System.Text.Encoding.UTF8), "Description" },
                { CreateFileContent(stream), "files", a.FileName }
            };

            return multipartContent;
        }

        public MultipartFormDataContent GetMultipartContent(byte[] bytes, Attachment a)
        {
            var multipartContent = new MultipartFormDataContent() 
            {
                { new StringContent(a.Description, System.Text.Encoding.UTF8), "Description" },
                { CreateFileContent(bytes), "files", a.FileName }
            };

            return multipartContent;
        }

        public ByteArrayContent CreateFileContent(Byte[] bytes)
        {
            var byteArrayContent = new ByteArrayContent(bytes)
            {
                Headers = { { "Content-Type", "application/octet-stream" } }
            };

            return byteArrayContent;
        }

        public StreamContent CreateFileContent(System.IO.Stream stream)
        {
            var streamContent = new StreamContent(stream)
            {
                Headers = { { "Content-Type", "application/octet-stream" } }
            };

            return streamContent;
        }


        /// <summary>
        /// This method will accept an attachment/filecontent dictionary that leverages multipart for inserting multiple attachments in tandem to a WO.
        /// </summary>
        public MultipartFormDataContent GetMultipartFormDataContent(string description, Dictionary<Attachment, byte[]> aDictionary)
        {
            // Every file uses the part name files, so the service receives them as one
            // multi-valued field. An empty dictionary yields only the Description part.
            var multipartContent = new MultipartFormDataContent() 
            {
                { new StringContent(description, System.Text.Encoding.UTF8), "Description" }
            };

            foreach (var attachmentKvp in aDictionary)
            {
                multipartContent.Add(CreateFileContent(attachmentKvp.Value), "files", attachmentKvp.Key.FileName);
            }

            return multipartContent;
        }

        public StringContent GetStringContent(Object content)
        {
            // The body text comes from Serializer.GetBodyString and is sent as UTF-8
            // application/json.
            return new StringContent(Serializer.GetBodyString(content), System.Text.Encoding.UTF8, ContentType);
        }

        #endregion

        #region Get Service Methods
        /// <summary>
        /// Fetches an HTML page and reads JSON from the data-configuration attribute of its head
        /// element, without the auth token check or the correlation headers. With retry 2 there are
        /// up to three attempts, one second apart. It returns null when cancelled or after the last
        /// failure.
        /// </summary>
        public async Task<AuthDataConfiguration> RENTADEXGetAuthConfig(string query, int retry = 2)
        {
			var shouldRetry = false;
			try
			{
                if (!SPCancellationTokenSource.IsCancellationRequested)
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, query))
                    {
                        using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, SPCancellationTokenSource.Token).ConfigureAwait(false))
                        {
                            if (!SPCancellationTokenSource.IsCancellationRequested)
                            {
                                using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                                {
                                    var htmlDoc = new HtmlDocument();
                                    htmlDoc.Load(stream);
                                    // Missing html or head nodes throw, which the general catch
                                    // handles and retries while online.
                                    var configJsonString = htmlDoc.DocumentNode.SelectSingleNode("html").SelectSingleNode("head").Attributes.WhereSelectFirst(a => a.Name == "data-configuration", a => a.Value);
                                    // The attribute value holds HTML-escaped quotes, which are
                                    // turned back into plain quotes so the text parses as JSON.
                                    configJsonString = configJsonString.Replace("&quot;", "\"");
                                    return await Serializer.GetObjectAsync<AuthDataConfiguration>(configJsonString).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                }
			}
			catch (TaskCanceledException)
			{
				// Timeouts and cancellations are retried while attempts remain.
				shouldRetry = retry > 0;
			}
			catch (Exception e)
			{
				// When offline, the shared source is cancelled, which stops this and every later
				// send until it is reset, and no retry is made.
				if ( !ConnectivityHelper.Instance.IsOnline )
			    {
                    if (!SPCancellationTokenSource.IsCancellationRequested)
                    {
                        SPCancellationTokenSource.Cancel();
                    }
			    }
                else if (e.GetType() == typeof(JsonReaderException))
                {
                    // A JSON parse failure returns null without a retry.
                    shouldRetry = false;
                }
                else
                {
                    shouldRetry = retry > 0;
                }
			}

			if (shouldRetry)
			{
				await Task.Delay(1000).ConfigureAwait(false);
				// The pre-decrement passes one fewer attempt, so retry 2 allows the first call
				// plus two more.
				return await RENTADEXGetAuthConfig(query, --retry).ConfigureAwait(false);
			}

			return null;
        }

		public Task<OpenDataResponse<T>> RENTADEXGetById<T>(int id)
        {
            // The path is the model type name followed by the id; for example a type named
            // Customer and id 5 give Customer/5.
            return RENTADEXGet<T>(new RENTADEXRequest($"{typeof(T).Name}/{id}"));
        }

        public Task<OpenDataResponse<T>> RENTADEXGet<T>(string query)
        {
            return RENTADEXGet<T>(new RENTADEXRequest(query));
        }

        public Task<OpenDataResponse<T>> RENTADEXGet<T>(RENTADEXRequest request, bool shouldExcludeDeletedItems = true)
        {
            return RENTADEXSend<T>(request, HttpMethod.Get);
        }

        /// <summary>
        /// Returns a nullable struct parsed straight from the body instead of an OpenDataResponse
        /// wrapper. Null means the send was cancelled, there was no auth token, or every attempt
        /// failed with HttpRequestException.
        /// </summary>
        public Task<T?> RENTADEXGetSimple<T>(RENTADEXRequest request, int attemptRefresh = 2) where T : struct
        {
            Func<HttpRequestMessage> requestFunc = () =>
            {
                return new HttpRequestMessage(HttpMethod.Get, $"{request}");
            };

            //here we want the request to be sent to the RENTADEXSend so that a retry can take swipe, then we will 
            //return the result value
            return RENTADEXSendForSimpleResponse<T>(requestFunc, attemptRefresh).ContinueWith(t =>
            {
                // Runs after all retries finish; the request is disposed here only when it asks
                // for that.
                if (request?.ShouldPerformDisposeAfterSend ?? false)
                {
                    request?.Dispose();
                    request = null;
                }

                requestFunc = null;

                // Result rethrows a fault from the send as an AggregateException, such as a
                // non-HTTP exception that the simple send does not catch.
                return t.Result;
            });
        }


        /// <summary>
        /// Goes through BytesRENTADEXSend, which retries up to three more times, half a second
        /// apart.
        /// </summary>
        public Task<OpenDataResponse<byte[]>> RENTADEXGetBytes(RENTADEXRequest request)
        {
            return BytesRENTADEXSend(request);
        }
        #endregion

        #region Post Service Methods

        public Task<OpenDataResponse<T>> RENTADEXPost<T>(RENTADEXRequest request, Func<HttpContent> contentFunc, int attemptRefresh = 2)
        {
            return RENTADEXSend<T>(request, HttpMethod.Post, contentFunc, attemptRefresh);
        }

        #endregion

        #region Patch Service Methods

        public Task<OpenDataResponse<T>> RENTADEXPatch<T>(RENTADEXRequest request, Func<HttpContent> contentFunc)
        {
            return RENTADEXSend<T>(request, new HttpMethod("PATCH"), contentFunc);
        }

        public Task<OpenDataResponse<T>> RENTADEXPatch<T>(RENTADEXRequest request)
        {
            return RENTADEXSend<T>(request, new HttpMethod("PATCH"));
        }

        #endregion

        #region Delete Service Methods

        public Task<OpenDataResponse<T>> RENTADEXDelete<T>(RENTADEXRequest request)
        {
            return RENTADEXSend<T>(request, HttpMethod.Delete);
        }

        #endregion

        #region Method for Facilitating Messaging

        /// <summary>
        /// Turns rentadexRequest into a relative URI through string interpolation and hands a
        /// request factory to the private overload. contentFunc is called once per attempt, so it
        /// must return new content each time.
        /// </summary>
        public Task<OpenDataResponse<T>> RENTADEXSend<T>(RENTADEXRequest rentadexRequest, HttpMethod method, Func<HttpContent> contentFunc = null, int retry = 2)
        {
            //This delegate/action is send into the RENTADEXSend so that it will generate a new instance of this request on a retry
            //this ensures that the contents of the message AND MOST IMPORTANTLY the input stream is reset.. otherwise it will error out
            //due to the stream already having been closed.
            Func<HttpRequestMessage> requestFunc = () =>
            {
                return new HttpRequestMessage(method, $"{rentadexRequest}") 
                {
                    Content = contentFunc != null ? contentFunc() : null 
                };
            };

            //here we want the request to be sent to the RENTADEXSend so that a retry can take swipe, then we will 
            //return the result value
            return RENTADEXSend<T>(requestFunc, retry).ContinueWith(t =>
            {
                // Disposal waits for the whole send, retries included, because the factory reads
                // rentadexRequest on every attempt.
                if (rentadexRequest?.ShouldPerformDisposeAfterSend ?? false)
                {
                    rentadexRequest?.Dispose();
                    rentadexRequest = null;
                }

                requestFunc = null;
                contentFunc = null;

                // Result rethrows as an AggregateException if the send faulted.
                return t.Result;
            });
        }

        /// <summary>
        /// Needs a non-blank AuthorizationToken and an uncancelled shared source; otherwise it
        /// returns null without sending. Non-success status codes throw HttpRequestException from
        /// EnsureSuccessStatusCode and are retried. Other exceptions are not caught here and fault
        /// the task.
        /// </summary>
        async Task<T?> RENTADEXSendForSimpleResponse<T>(Func<HttpRequestMessage> requestFunc, int retry = 2) where T : struct
        {
            var shouldRetry = false;

            try
            {
                if (!SPCancellationTokenSource.IsCancellationRequested && !String.IsNullOrWhiteSpace(AuthorizationToken))
                {
                    using (var request = requestFunc())
                    {
                        // Each attempt gets a fresh Correlation-Id.
                        TryAddCorrelationHeaders(request);

                        using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, SPCancellationTokenSource.Token).ConfigureAwait(false))
                        {
                            if (!SPCancellationTokenSource.IsCancellationRequested)
                            {
                                response.EnsureSuccessStatusCode();
                                using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                                {
                                    return await Serializer.GetObjectFromStreamAsync<T>(stream).ConfigureAwait(false);
                                }
                            }
                        }
                    }
                }
            }
            catch (HttpRequestException)
            {
                shouldRetry = retry > 0;                
            }
            
            if (shouldRetry)
            {
                await Task.Delay(1000).ConfigureAwait(false);

                return await RENTADEXSendForSimpleResponse<T>(requestFunc, --retry).ConfigureAwait(false);
            }

            return default(T?);
        }

        /// <summary>
        /// Send request to service and receive T in response
        /// </summary>
        async Task<OpenDataResponse<T>> RENTADEXSend<T>(Func<HttpRequestMessage> requestFunc, int retry = 2)
        {
            // exceptionObj and exceptionType carry the caught exception out of the try, so the
            // handling below can await analytics and event work and then decide on a retry.
            object exceptionObj = default;
            var exceptionType = default(ExceptionType);
            OpenDataResponse<T> rentadexResponse = null;
            var shouldRetry = false;

            try
            {
                // requestFunc builds a fresh message for each attempt, so its content stream is
                // new each time and is disposed along with it.
                using (var request = requestFunc())
                {
                    // A cancelled source skips the send. So does a blank AuthorizationToken,
                    // except for the health check path. Either way rentadexResponse stays null, so
                    // SyncFailed fires at the end.
                    if (!SPCancellationTokenSource.IsCancellationRequested)
                    {
                        // the HealthCheck service does not need auth credentials as it is before signin 
                        if (request.RequestUri.OriginalString.Contains("HealthCheck/Mobile") || !String.IsNullOrWhiteSpace(AuthorizationToken))
                        {
                            // Each attempt gets a new Correlation-Id.
                            TryAddCorrelationHeaders(request);

                            // ResponseHeadersRead returns once the headers arrive, so the body is
                            // streamed into the deserializer rather than buffered first.
                            using (var response =
                                await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, SPCancellationTokenSource.Token)
                                    .ConfigureAwait(false))
                            {
                                if (!SPCancellationTokenSource.IsCancellationRequested)
                                {
                                    using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        // The body is parsed for success and error codes alike, so
                                        // a failed response still exposes Errors, Message and
                                        // IsAuthorized to the handling below. A null parse result
                                        // makes the next assignment throw NullReferenceException,
                                        // which takes the general path.
                                        rentadexResponse =
                                            await Serializer.GetObjectFromStreamAsync<OpenDataResponse<T>>(stream).ConfigureAwait(false);

                                        // Must be set before EnsureSuccessStatusCode throws,
                                        // because the catch reads rentadexResponse.Code to decide the
                                        // handling.
                                        rentadexResponse.Code = response.StatusCode;

										// exception to swallow response exceptions - this is the service's way to help the mobile deal with entity that 
										// have been deleted between the validation to see if can be closed.
										if (rentadexResponse.Code == HttpStatusCode.NotFound && request.RequestUri.OriginalString.Contains("Appointment/ClosedAndSyncCompleted"))
										{
											//continue to return rentadexResponse object
										}
										else
										{
											// Throws HttpRequestException on a non-2xx code after
											// rentadexResponse is set, which sends control to the
											// status-code handling.
											response.EnsureSuccessStatusCode();
										}
	
                                        return rentadexResponse;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (HttpRequestException e)
            {
                exceptionObj = e;
                exceptionType = ExceptionType.HttpRequestException;
            }
            catch (TaskCanceledException)
            {
                // Timeouts and cancellations carry no response and are retried while attempts
                // remain; once none remain, the null result triggers SyncFailed below.
                shouldRetry = retry > 0;
            }
            catch (Exception e)
            {
                exceptionObj = e;
                exceptionType = ExceptionType.Exception;
            }

            // ExceptionType.None, reached after a timeout or when nothing was sent, goes straight
            // to the retry check.
            switch (exceptionType)
            {
                case ExceptionType.HttpRequestException:
                    HttpRequestException e = (HttpRequestException)exceptionObj;
                    // A null rentadexResponse means the failure happened before a body was parsed, such
                    // as a connection error, so the request is retried.
                    if (rentadexResponse != null)
                    {
                        // A 401 only raises Unauthorized; it is not retried and does not raise
                        // SyncFailed, because rentadexResponse is not null.
                        if (rentadexResponse.Code == HttpStatusCode.Unauthorized)
                        {
                            try
                            {
                                Unauthorized?.Invoke(this, EventArgs.Empty);
                            }
                            catch (Exception)
                            {
                                // swallow events subscription exceptions
                            }
                        }
                        else if (rentadexResponse.Code == HttpStatusCode.InternalServerError ||
                                 rentadexResponse.Code == HttpStatusCode.GatewayTimeout ||
                                 rentadexResponse.Code == HttpStatusCode.BadGateway ||
                                 rentadexResponse.Code == HttpStatusCode.NotFound ||
                                 rentadexResponse.Code == HttpStatusCode.BadRequest ||
                                 rentadexResponse.Code == HttpStatusCode.Forbidden ||
                                 rentadexResponse.Code == HttpStatusCode.Conflict)
                        {
                            // only allow the failed event to be triggered if the error types are not Unauthorized
                            Action showEntityConflictAction = () => { SyncErrored?.Invoke(this, EventArgs.Empty); };

                            // requestFunc builds a new copy of the request, because the one that
                            // was sent was disposed when its using block ended.
                            await SyncErrorHandlerHelper.HandleFailedRequest(requestFunc(), rentadexResponse, showEntityConflictAction);

                            bool shouldTriggerSyncFailure = true;

                            // A body marked not authorized suppresses SyncFailed; these status
                            // codes are never retried in any case.
                            if (rentadexResponse.IsAuthorized == false)
                            {
                                shouldRetry = false;
                                shouldTriggerSyncFailure = false;
                            }
                            try
                            {
                                // analytics exception and mark as handled so that it does not retry
                                if (rentadexResponse.Code == HttpStatusCode.BadRequest || 
                                    rentadexResponse.Code == HttpStatusCode.NotFound ||
                                    rentadexResponse.Code == HttpStatusCode.Conflict)
                                {
                                    // The break leaves the switch and skips SyncFailed, so 400,
                                    // 404 and 409 only report analytics. For example, a 409 is
                                    // reported and handed back to the caller without a retry or
                                    // SyncFailed, while a 500 raises SyncFailed.
                                    await SendAnalyticsMessage(e, rentadexResponse, requestFunc, true);
									shouldRetry = false;

									break;
                                }

                                if (shouldTriggerSyncFailure)
                                {
                                    SyncFailed?.Invoke(this, EventArgs.Empty);
                                }
                            }
                            catch (Exception)
                            {
                                // swallow analytics and event subscription exceptions
                            }
                        }
                    }
                    else
                    {
                        shouldRetry = retry > 0;
                    }
                    break;

                case ExceptionType.Exception:
                    Exception ex = (Exception)exceptionObj;
                    // When offline, the shared source is cancelled instead of retrying, so this
                    // and other sends stop until ResetTokenOnClient or CreateClient makes a new
                    // source.
                    if (!ConnectivityHelper.Instance.IsOnline)
                    {
                        //set token to be cancelled
                        if (!SPCancellationTokenSource.IsCancellationRequested)
                        {
                            SPCancellationTokenSource.Cancel();
                        }
                    }
                    else
                    {
                        if (ex.GetType() == typeof(JsonReaderException))
                        {
                            // A parse failure is reported, not retried. rentadexResponse is usually
                            // null here, so only the request side is described.
                            await SendAnalyticsMessage(ex, rentadexResponse, requestFunc, false, $"Unable to properly serialize the response provided");
                            shouldRetry = false;
                        }
                        else
                        {
                            // Other errors while online, including the NullReferenceException from
                            // a null body, are retried while attempts remain.
                            shouldRetry = retry > 0;
                        }
                    }
                    break;
            }

            if (shouldRetry)
            {
                await Task.Delay(1000).ConfigureAwait(false);
                // With retry 2, the first call plus two retries gives at most three sends, one
                // second apart.
                return await RENTADEXSend<T>(requestFunc, --retry).ConfigureAwait(false);
            }

            // Reached only when nothing was returned early. A non-null response here is a failed
            // one handed back so the caller can inspect its Code.
            if (rentadexResponse == null)
            {
                SyncFailed?.Invoke(this, EventArgs.Empty);
            }
            
            return rentadexResponse;
        }

        /// <summary>
        /// Reports the exception to CrossAnalytics with the URL, the request text, the request body
        /// and the response message. When asked, it adds the response's general and validation
        /// errors as a bracketed list with a blank line between entries.
        /// </summary>
        async Task SendAnalyticsMessage<T>(Exception e, OpenDataResponse<T> rentadexResponse, Func<HttpRequestMessage> requestFunc,
            bool shouldIncludeReponseErrors, string extraAnalyticsMessage = null)
        {
            string errorString = null;
            if (shouldIncludeReponseErrors && rentadexResponse != null)
            {
                var errors = new System.Text.StringBuilder("[");

                foreach (var error in rentadexResponse.Errors.General.Where(x => !String.IsNullOrWhiteSpace(x.Error) || x.Error != "MissingDataException"))
                {
                    var stringForThisError = error.GetStringForError();
                    errors.AppendLine(stringForThisError);
                    if (error != rentadexResponse.Errors.General.Last())
                    {
                        errors.AppendLine();
                    }
                }

                foreach (var error in rentadexResponse.Errors.Validation)
                {
                    var stringForThisError = error.GetStringForError();
                    errors.AppendLine(stringForThisError);
                    if (error != rentadexResponse.Errors.Validation.Last())
                    {
                        errors.AppendLine();
                    }
                }

                errors.AppendLine("]");
                errorString = errors.ToString();
            }

            var content = string.Empty;
            // A fresh request from the factory supplies the body text, because the request that
            // was sent and its content are already disposed.
            var request = requestFunc();
            var httpContent = request.Content;
            if (httpContent != null)
            {
                content = await httpContent.ReadAsStringAsync();
            }

            var metadata = new Dictionary<string, string>
            {
                {"URL", request.RequestUri.ToString()},
                {"HTTP Request", request.ToString()},
                {"Request Content", content},
                {"Response Message", rentadexResponse?.Message}
            };

            if (!string.IsNullOrEmpty(errorString))
            {
                metadata.Add("Errors", errorString);
            }

            if (!string.IsNullOrEmpty(extraAnalyticsMessage))
            {
                metadata.Add("Error", extraAnalyticsMessage);
            }

            CrossAnalytics.Current.Report(e, metadata, ExceptionLevel.Critical);
        }

        /// <summary>
        /// Overwrites the instance CorrelationId on every send and every retry.
        /// </summary>
        void TryAddCorrelationHeaders(HttpRequestMessage request)
        {
            CorrelationId = Guid.NewGuid();
            request.Headers.TryAddWithoutValidation("Correlation-Id", CorrelationId.ToString());

            // GroupCorrelationId is static, so one group id tags requests from all instances while
            // it is set.
            if (!String.IsNullOrWhiteSpace(GroupCorrelationId))
            {
                request.Headers.TryAddWithoutValidation("Correlation-Group-Id", GroupCorrelationId);
            }
        }

        /// <summary>
        /// Reads raw bytes for success codes and parses an OpenDataResponse error body otherwise;
        /// both results get the status code and MIME type. Any exception is retried, and the
        /// default of 3 gives up to four attempts, half a second apart. With no auth token it
        /// returns null without sending.
        /// </summary>
        async Task<OpenDataResponse<byte[]>> BytesRENTADEXSend(RENTADEXRequest rentadexRequest, int retry = 3)
        {
            var shouldRetry = false;
            OpenDataResponse<byte[]> rentadexResponse = null;

            try
            {
                if (!String.IsNullOrWhiteSpace(AuthorizationToken))
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, $"{rentadexRequest}"))
                    {
                        TryAddCorrelationHeaders(request);

                        // The shared token is passed, so a cancelled source makes SendAsync throw,
                        // and the catch below treats that like any other failed attempt.
                        using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, SPCancellationTokenSource.Token).ConfigureAwait(false))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                rentadexResponse = new OpenDataResponse<byte[]>
                                {
                                    Data = new Data<byte[]>
                                    {
                                        Results = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false)
                                    }
                                };
                            }
                            else
                            {
                                using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                                {
                                    rentadexResponse = await Serializer.GetObjectFromStreamAsync<OpenDataResponse<byte[]>>(stream).ConfigureAwait(false);
                                }
                            }

                            rentadexResponse.Code = response.StatusCode;
                            // A response without a Content-Type header throws here and is handled
                            // as a failed attempt.
                            rentadexResponse.MimeType = response.Content.Headers.ContentType.MediaType;
                            return rentadexResponse;
                        }
                    }
                }
            }
            catch (Exception)
            {
                shouldRetry = retry > 0;
            }

            if (shouldRetry)
            {
                await Task.Delay(500).ConfigureAwait(false);
                return await BytesRENTADEXSend(rentadexRequest, --retry).ConfigureAwait(false);
            }

            return rentadexResponse;
        }

        #endregion

        #region Service Manager and Configuration

        /// <summary>
        /// Process-wide ServicePointManager setting, so it affects connections beyond this client.
        /// </summary>
        public void SetupConnectionLimit(int connectionLimit)
        {
            ServicePointManager.DefaultConnectionLimit = connectionLimit;
        }

        /// <summary>
        /// Sets the address on the RENTADEXService singleton, not necessarily on this instance, and does
        /// not rebuild the client. Platforms that do not implement ServicePointManager members
        /// throw NotImplementedException, which is ignored.
        /// </summary>
        public void SetUrlWithTimeout(string url, int timeoutInMilliseconds)
        {
            RENTADEXService.Instance.BaseAddressString = url;

            try
            {
                var servicePoint = ServicePointManager.FindServicePoint(new Uri(url));

                if (servicePoint.ConnectionLeaseTimeout != timeoutInMilliseconds)
                {
                    servicePoint.ConnectionLeaseTimeout = timeoutInMilliseconds; // important in scenarios when connected to wifi
                }
            }
            catch (NotImplementedException)
            {}

            try
            {
                SetDnsRefresh(timeoutInMilliseconds);
            }
            catch (NotImplementedException)
            {}
        }

        /// <summary>
        /// Process-wide ServicePointManager DNS cache lifetime, in milliseconds.
        /// </summary>
        public void SetDnsRefresh(int timeoutInMilliseconds)
        {
            ServicePointManager.DnsRefreshTimeout = timeoutInMilliseconds;
        }

        #endregion

        #region Batch Requests

        /// <summary>
        /// Passes a null batch size, so the model's configured batch limit is used.
        /// </summary>
        public Task<IEnumerable<TModel>> GetItems<TModel>(IEnumerable<int> ids, IEnumerable<string> desiredProperties = null, IEnumerable<string> expands = null, int top = 10000) where TModel : class, ISQLiteModel
        {
            return GetItems<TModel>(ids, null, desiredProperties, expands, top);
        }

        /// <summary>
        /// Returns an empty sequence for null or empty ids without sending anything. Otherwise the
        /// ids are split by Batch, one request per group is started at once, and the items of
        /// successful responses are appended in batch order. Failed batches are skipped, so the
        /// result can be partial.
        /// </summary>
        public async Task<IEnumerable<TModel>> GetItems<TModel>(IEnumerable<int> ids, int? batchSize, IEnumerable<string> desiredProperties = null, IEnumerable<string> expands = null, int top = 10000) where TModel : class, ISQLiteModel
        {
            if (ids == null || !ids.Any())
            {
                return Enumerable.Empty<TModel>();
            }

            var batch = batchSize ?? SettingsAbstraction.Instance.GetBatchLimit<TModel>();

            var retval = new List<TModel>();

            // WhenAll enumerates the lazy CreateGetRequests, which is what starts every batch
            // request, and returns the responses in the same order.
            var responses = await Task.WhenAll(CreateGetRequests<TModel>(ids, batch, desiredProperties, expands, top)).ConfigureAwait(false);

            foreach (var response in responses)
            {
                if (response.HasRequestFailed<List<TModel>>(out List<TModel> items))
                {
                    continue;
                }

                if (items != null && items.Any())
                {
                    retval.AddRange(items);
                }
            }

            return retval;
        }

        public Task<IEnumerable<TModel>> GetItems<TModel>(IEnumerable<int> ids, string propertyToEvaluate, IEnumerable<string> desiredProperties = null, IEnumerable<string> expands = null, int top = 10000, DateTime? lastUpdated = null) where TModel : class, ISQLiteModel
        {
            return GetItems<TModel>(ids, propertyToEvaluate, null, desiredProperties, expands, top, lastUpdated);
        }

        /// <summary>
        /// Works like the id-list overload, but each batch matches ids against propertyToEvaluate
        /// and can be narrowed further by lastUpdated and an extra filter clause.
        /// </summary>
        public async Task<IEnumerable<TModel>> GetItems<TModel>(IEnumerable<int> ids, string propertyToEvaluate, int? batchSize, IEnumerable<string> desiredProperties = null, IEnumerable<string> expands = null, int top = 10000, DateTime? lastUpdated = null, string filter = null) where TModel : class, ISQLiteModel
        {
            if (ids == null || !ids.Any())
            {
                return Enumerable.Empty<TModel>();
            }

            var batch = batchSize ?? SettingsAbstraction.Instance.GetBatchLimit<TModel>();

            var retval = new List<TModel>();

            var responses = await Task.WhenAll(CreateGetRequests<TModel>(propertyToEvaluate, ids, batch, desiredProperties, expands, top, lastUpdated, filter)).ConfigureAwait(false);

            foreach (var response in responses)
            {
                if (response.HasRequestFailed<List<TModel>>(out List<TModel> items))
                {
                    continue;
                }

                if (items != null && items.Any())
                {
                    retval.AddRange(items);
                }
            }

            return retval;
        }

        /// <summary>
        /// This is an iterator, so no request is sent until the sequence is enumerated, and each
        /// enumeration sends them again. Requests go through RENTADEXService.Instance, not through
        /// this instance.
        /// </summary>
        protected IEnumerable<Task<OpenDataResponse<List<TModel>>>> CreateGetRequests<TModel>(IEnumerable<int> ids, int batchSize, IEnumerable<string> desiredProperties, IEnumerable<string> expands = null, int top = 10000)
        {
            var currentType = typeof(TModel).Name;

            foreach (var batchIds in ids.Batch(batchSize))
            {
                yield return RENTADEXService.Instance.RENTADEXGet<List<TModel>>(CreateRequestForIds(currentType, batchIds, desiredProperties, expands, top), false);
            }
        }

        protected IEnumerable<Task<OpenDataResponse<List<TModel>>>> CreateGetRequests<TModel>(string propertyToEvaluate, IEnumerable<int> ids, int batchSize, IEnumerable<string> desiredProperties, IEnumerable<string> expands = null, int top = 10000, DateTime? lastUpdated = null, string filter = null)
        {
            var currentType = typeof(TModel).Name;

            foreach (var batchIds in ids.Batch(batchSize))
            {
                yield return RENTADEXService.Instance.RENTADEXGet<List<TModel>>(CreateRequestByReferenceKey(currentType, propertyToEvaluate, batchIds, desiredProperties, expands, top, lastUpdated, filter), false);
            }
        }

        /// <summary>
        /// Builds one eq condition per id on propertyToEvaluate, joined with or. When lastUpdated
        /// is after MinValue or filter is given, the filter is written into the query string;
        /// otherwise it is added as a FilterArgument with separator or. For example, with
        /// lastUpdated set and filter X the query becomes type?$filter=LastUpdatedDateTime ge '…'
        /// and (conditions) and X.
        /// </summary>
        protected RENTADEXRequest CreateRequestByReferenceKey(string query, string propertyToEvaluate, IEnumerable<int> ids, IEnumerable<string> desiredProperties, IEnumerable<string> expands, int top = 10000, DateTime? lastUpdated = null, string filter = null)
        {
			// Lazy, so it is enumerated again at each use below.
			var conditions = ids.Select(x => new Filter(propertyToEvaluate, "eq", x.ToString()));

            if (lastUpdated != null && lastUpdated > DateTime.MinValue)
            {
				query += $"?$filter=LastUpdatedDateTime ge '{lastUpdated.Value.GetRENTADEXUpdateFormatString()}' and ({String.Join(" or ", conditions)})";
            }

            if (!String.IsNullOrWhiteSpace(filter))
            {
                // With no lastUpdated clause, filter comes first and the id conditions follow in
                // parentheses, as in ?$filter=X and (conditions).
                query += query.Contains("?$filter=") ? $" and {filter}" : $"?$filter={filter} and ({String.Join(" or ", conditions)})";
            }

            var request = new RENTADEXRequest(query);

            if (desiredProperties != null && desiredProperties.Any())
            {
                request.Arguments.Add(new SelectArgument(desiredProperties.ToArray()));
            }

            if (expands != null && expands.Any())
            {
                request.Arguments.Add(new ExpandArguments
                {
                    Arguments = expands.ToList()
                });
            }

            // A top of 20 or less adds no TopArgument.
            if (top > 20)
            {
                request.Arguments.Add(new TopArgument(top));
            }

            // Skipped when the filter was already written into the query string, which avoids a
            // second filter.
            if (!request.HasFilterInQueryString)
            {
                var filterArg = new FilterArgument(conditions);
                filterArg.Separator = "or";
                request.Arguments.Add(filterArg);
            }

            return request;
        }

        protected RENTADEXRequest CreateRequestForIds(string query, IEnumerable<int> ids, IEnumerable<string> desiredProperties, IEnumerable<string> expands, int top = 10000)
        {
            // Ids go into the query as a bracketed list; for example ids 4 and 9 give
            // {type}?ids=[4,9].
            var request = new RENTADEXRequest($"{query}?ids=[{String.Join(",", ids)}]");

            if (desiredProperties != null && desiredProperties.Any())
            {
                request.Arguments.Add(new SelectArgument(desiredProperties.ToArray()));
            }

            if (expands != null && expands.Any())
            {
                request.Arguments.Add(new ExpandArguments
                {
                    Arguments = expands.ToList()
                });
            }

            if (top > 20)
            {
                request.Arguments.Add(new TopArgument(top));
            }

            return request;
        }

        public void ResetNewSyncHeader(IAppSettings appSettings = null)
        {
            if (_client == null)
            {
                return;
            }

            if (appSettings == null)
            {
                appSettings = DependencyManager.GetService<IAppSettings>();
            }

            // TryAddWithoutValidation appends to an existing header, so the old value is removed
            // first to keep a single value.
            _client.DefaultRequestHeaders.Remove(UsingNewSync);
            _client.DefaultRequestHeaders.TryAddWithoutValidation(UsingNewSync, appSettings.UseNewSync.ToString());
        }

        /// <summary>
        /// None is the default when no exception needs status or error handling.
        /// </summary>
        private enum ExceptionType
        {
            None,
            HttpRequestException,
            Exception
        }

        #endregion
    }
}
