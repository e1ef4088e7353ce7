/*
 * Declares what a platform must supply to ask its app store whether a version newer than the given
 * one exists.
 */
using System.Threading.Tasks;
using System.Net.Http;

namespace Common.Services
{
	public interface IPlatformStoreHandler
	{
		bool ShouldOverride { get; set; }
		string LookupIdentifier { get; set; }
		string StoreLinkIdentifier { get; set; }

		Task<bool> NewVersionAvailable(string currentVersion);

		string LookupStoreUrl { get; }
		string StoreLinkUrl { get; }
	}
}
