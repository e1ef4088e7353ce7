using Common.Models.Generated;
using Common.WebService;
using System.Collections.Generic;
using static Common.Database.DM;

namespace Common.Helpers
{
	/// <summary>
	/// The device's position (as PelravelGeoLocator gives it) and the upload of the technician
	/// locations logged on the device.
	/// </summary>
	public class LocationHelper : PelravelGeoLocator
	{
		public new static LocationHelper Instance => (_instance as LocationHelper) ?? (LocationHelper)(_instance = new LocationHelper());

		/// <summary>
		/// Posts each location; one the server has taken is removed here, a failed one stays for
		/// the next sync.
		/// </summary>
		public static async Task SendLocations(IEnumerable<TechLocation> locations)
		{
			foreach (var location in locations)
			{
				var response = await RENTADEXService.Instance.PostItem(nameof(TechLocation), location).ConfigureAwait(false);
				if (!response.HasRequestFailed(out _))
					await CDB.DeleteModelAsync(location).ConfigureAwait(false);
			}
		}
	}
}
