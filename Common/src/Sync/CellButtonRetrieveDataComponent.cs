/*
 * Refreshes the local CellButton table from the server. It requests only the ids already stored,
 * or every button when the table is empty, and insert-or-replaces whatever comes back. Exceptions
 * go to the shared sync exception handler.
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
	public class CellButtonRetrieveDataComponent : BaseSyncComponent
	{
		public CellButtonRetrieveDataComponent() : base(false)
		{
		}

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				// Known ids refresh just those buttons; an empty table loads every button.
				var cellButtonIdsList = await DM.CDB.QueryAsync<SingleColumnSelector<int>>("SELECT DISTINCT Id AS Result FROM CellButton WHERE Id IS NOT NULL");
				var cellButtonIds = cellButtonIdsList.Select(cb => cb.Result);

				var serverCellButtons = cellButtonIds.Count() > 0
						? await RENTADEXService.Instance.GetItems<CellButton>(cellButtonIds)
						: await RENTADEXService.Instance.GetAllFromServer<CellButton>();

				// An empty server result leaves existing buttons unchanged.
				if (serverCellButtons.Any() == true)
					await DM.CDB.InsertOrReplaceAllAsync(serverCellButtons);
			}
			catch (Exception ex)
			{
				// Failures are reported but not rethrown, so Run completes normally after an
				// error.
				ExceptionHandler.Instance.HandleSyncComponentException(ex, _entityType);
			}
		}
	}
}
