/*
 * Pulls the logged-in user's EmployeeRegion rows changed since the last recorded sync, with each
 * row's Region expanded, and stores them locally. The sync date moves forward only after rows
 * arrive and are saved, so an empty or failed fetch leaves it unchanged and the next run asks for
 * the same window again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class EmployeeRegionRetrieveDataComponent : BaseSyncComponent
	{
		public override async Task Run(CancellationToken ct)
		{
			var lsdr = new LastSyncDateRepo();
			var lastSyncDate = await lsdr.GetOrCreateLastSyncDate<EmployeeRegion>().ConfigureAwait(false);

			try
			{
				// For user 42 the filter reads UserId eq 42 and LastUpdatedDateTime ge the
				// formatted last sync date, and the Region expansion is limited to the listed
				// fields.
				var arr = await RENTADEXService.Instance.GetAllFilteredFromServer<EmployeeRegion>(
					$@"{nameof(EmployeeRegion.UserId)} eq {RENTADEXService.Instance.LoggedInUserId} and {nameof(EmployeeRegion.LastUpdatedDateTime)} ge '{lastSyncDate.GetRENTADEXUpdateFormatString()}'",
					@"Region", 
					new List<string> { nameof(EmployeeRegion.Region), nameof(Region.RegionNumber), nameof(Region.RegionName), nameof(Region.Id) });

				if (arr != null && arr.Any())
				{
					await DM.CDB.InsertOrReplaceAllAsync(arr).ConfigureAwait(false);
					await lsdr.UpdateLastSyncDateAsync<EmployeeRegion>().ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}
	}
}
