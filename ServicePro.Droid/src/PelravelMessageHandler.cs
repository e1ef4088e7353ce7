using System.Net;
using System.Net.Http;
using Common.Helpers;
using Common.WebService;

namespace ServicePro.Droid
{
    /// <summary>
    /// The HTTP handlers of the app's web service (RENTADEXService). The device's proxy is used
    /// only when the user allows it in the URL settings.
    /// </summary>
    public class PelravelMessageHandler : IPelravelMessageHandler
    {
        public HttpMessageHandler GetHandler()
        {
            return GetHandler(true);
        }

        public HttpMessageHandler GetHandler(bool shouldAutoRedirect, int? maxConnectionPerServer = null)
        {
            var handler = new HttpClientHandler
            {
                AllowAutoRedirect = shouldAutoRedirect,
                UseProxy = DependencyManager.GetSetting(settings => settings.AllowProxy)
            };
            if (handler.UseProxy)
            {
                handler.Proxy = GetProxyInfo();
            }
            if (maxConnectionPerServer.HasValue)
            {
                handler.MaxConnectionsPerServer = maxConnectionPerServer.Value;
            }
            return handler;
        }

        /// <summary>
        /// Null: the handler then takes the system's proxy.
        /// </summary>
        public WebProxy GetProxyInfo()
        {
            return null;
        }
    }
}
