using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace Common.WebService
{
	/// <summary>
	/// Builds request content lazily so it can be created only when a call is sent.
	/// </summary>
	public interface IOpenDataContent
	{
		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="token">Token.</param>
		Task<HttpContent> GetContent(CancellationToken token = default(CancellationToken));
	}
}
