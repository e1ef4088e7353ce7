/*
 * Supplies HTTP message handlers, optionally with auto-redirect and a per-server connection limit,
 * plus proxy settings.
 */
using System.Net.Http;
using System.Net;



namespace Common.WebService
{
	public interface IPelravelMessageHandler
	{
		HttpMessageHandler GetHandler();
		HttpMessageHandler GetHandler(bool shouldAutoRedirect, int? maxConnectionPerServer = null);
		WebProxy GetProxyInfo();
	}
}
