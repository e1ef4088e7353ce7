/*
 * Defines the shared call path for services that hand a request to an external app and receive its
 * answer as a URL. Initalize stores hosts, protocols and an optional package name, and must run
 * before SendRequest or ProcessResponseUrl, which both check it first. SendRequest validates,
 * opens a fresh completion source and delegates to the subclass's SendRequestAction.
 * ProcessResponseUrl validates the incoming URL and passes it to ProcessResponseUrlAction.
 */
using System;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public abstract class AbstractExternalAppService<T, U> : IExternalAppService where T : AppRequest where U : AppResponse
    {
        /// <summary>
        /// Replaced by a new source on every SendRequest call, so it refers only to the latest
        /// request.
        /// </summary>
        protected TaskCompletionSource<U> _response;

        /// <summary>
        /// These static fields are shared by every instance with the same T and U, so the last
        /// Initalize call on any of them sets the values all of them read; the initialized flag
        /// below is kept per instance.
        /// </summary>
        private static string _requestHost;
        public static string RequestHost { get { return _requestHost; } }
        private static string _responseHost;
        public static string ResponseHost { get { return _responseHost; } }
        private static string _externalAppProtocol;
        public static string ExternalAppProtocol { get { return _externalAppProtocol; } }
        private static string _currentAppProtocol;
        public static string CurrentAppProtocol { get { return _currentAppProtocol; } }
        private static string _externalAppPackageName;
        public static string ExternalAppPackageName { get { return _externalAppPackageName; } }
        private bool _isInitalized;
        public bool IsInitalized { get { return _isInitalized; } }

        public void Initalize(string requestHost, string responseHost, string externalAppProtocol, string currentAppProtocol, string externalAppPackageName = "")
        {
            _requestHost = requestHost;
            _responseHost = responseHost;
            _externalAppProtocol = externalAppProtocol;
            _currentAppProtocol = currentAppProtocol;
            _externalAppPackageName = externalAppPackageName;

            _isInitalized = true;
        }

        protected void CheckIfIsInitalized()
        {
            if (!IsInitalized)
            {
                throw new InvalidOperationException("You have not performed the proper initalization, please call the Initalize function within your app startup process.");
            }
        }

        protected virtual void CheckIfNativeAppIsAvailable()
        { }

        public abstract void ProcessResponseUrlAction(string url);

        protected abstract Task<U> SendRequestAction(T request);

        public Task<U> SendRequest(T request)
        {
            CheckIfIsInitalized();

            CheckIfNativeAppIsAvailable();

            // This check runs only after the two checks above, so an uninitialized service throws
            // InvalidOperationException even when the request is null.
            if (request == null)
            {
                throw new NullReferenceException("You have provided a null " + typeof(T).Name + ", please ensure that you have a valid request.");
            }

            _response = new TaskCompletionSource<U>();

            return SendRequestAction(request);
        }

        public void ProcessResponseUrl(string url)
        {
            CheckIfIsInitalized();
            // Whitespace counts as missing, so a URL of "  " is rejected before
            // ProcessResponseUrlAction runs.
            if (string.IsNullOrWhiteSpace(url))
            {
                throw new ArgumentException("The provided url was not valid, please provide a valid url and try again.");
            }
            ProcessResponseUrlAction(url);
        }
    }
}
