/*
 * Location contract over Xamarin.Essentials: GetPosition with medium default accuracy, an optional
 * timeout, and a settable default timeout.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Common
{
	public interface IPelravelGeoLocator
	{
		Task<Location> GetPosition(GeolocationAccuracy desiredAccuracy = GeolocationAccuracy.Medium, int? timeoutInSeconds = null);
		int DefaultTimeoutInSeconds { get; set; }
		bool ShouldBypassCheckIfGPSIsEnabled { get; set; }
	}
}
