/*
 * Refreshes the local CellButtonActionCondition table from the server. It reads the distinct
 * non-null local Ids, asks the server for only those rows, or for every row when the table has
 * none, and writes the result back with insert-or-replace. Any exception is handed to the shared
 * sync exception handler.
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
	public class CellButtonActionConditionRetrieveDataComponent : BaseSyncComponent
	{
		public CellButtonActionConditionRetrieveDataComponent() : base(false)
		{
		}

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				var cellButtonActionConditionIdsList = await DM.CDB.QueryAsync<SingleColumnSelector<int>>("SELECT DISTINCT Id AS Result FROM CellButtonActionCondition WHERE Id IS NOT NULL");
				var cellButtonActionConditionIds = cellButtonActionConditionIdsList.Select(cb => cb.Result);

				var serverCellButtonActionConditions = cellButtonActionConditionIds.Count() > 0
						? await RENTADEXService.Instance.GetItems<CellButtonActionCondition>(cellButtonActionConditionIds)
						: await RENTADEXService.Instance.GetAllFromServer<CellButtonActionCondition>();

				// An empty server result leaves the local table untouched.
				if (serverCellButtonActionConditions.Any() == true)
					await DM.CDB.InsertOrReplaceAllAsync(serverCellButtonActionConditions);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
			}
		}
	}
}
