/*
 * Refreshes the local CellButtonActionType table from the server. It reads the distinct ids
 * already stored and asks the server for just those, or for the full list when none are stored.
 * The returned rows are then written with insert-or-replace. Any exception is passed to the shared
 * sync exception handler instead of escaping Run.
 */
using Common.Database;
using static Common.Database.DM;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
	public class CellButtonActionTypeDataRetrieveDataComponent : BaseSyncComponent
	{
		public CellButtonActionTypeDataRetrieveDataComponent() : base(false)
		{
		}

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				// Known ids refresh just those types; an empty table loads the full list from the
				// server.
				var cellButtonActionTypeIdsList = await DM.CDB.QueryAsync<SingleColumnSelector<int>>("SELECT DISTINCT Id AS Result FROM CellButtonActionType WHERE Id IS NOT NULL");
				var cellButtonActionTypeIds = cellButtonActionTypeIdsList.Select(cb => cb.Result);

				// Server rows matching local ids overwrite them in full, so local edits to those
				// rows are replaced.
				var serverCellButtonActionTypes = cellButtonActionTypeIds.Count() > 0
						? await RENTADEXService.Instance.GetItems<CellButtonActionType>(cellButtonActionTypeIds)
						: await RENTADEXService.Instance.GetAllFromServer<CellButtonActionType>();

				// Nothing is written when the server returns no types.
				if (serverCellButtonActionTypes.Any() == true)
					await DM.CDB.InsertOrReplaceAllAsync(serverCellButtonActionTypes);
			}
			catch (Exception ex)
			{
				// Errors are not rethrown here, so the task returned by Run still completes
				// normally.
				ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
			}
		}
	}
}
