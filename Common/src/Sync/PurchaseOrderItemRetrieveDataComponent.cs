/*
 * Downloads the items of every purchase order stored locally by querying the server on
 * PurchaseOrderId, then inserts or replaces them in the local database.
 */
using System;
using System.Linq;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Database;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class PurchaseOrderItemRetrieveDataComponent : BaseSyncComponent
	{
		public override async Task Run(CancellationToken ct)
		{
			try
			{
				// Every local PurchaseOrder Id goes into the PurchaseOrderId lookup, negative ones
				// included.
				var po = await DM.CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM PurchaseOrder").ConfigureAwait(false);
				var arr = po.Select(x => x.Result).ToList();

				var purchaseOrderItems = await RENTADEXService.Instance.GetItems<PurchaseOrderItem>(arr, "PurchaseOrderId").ConfigureAwait(false);

				if (purchaseOrderItems.Any()) await DM.CDB.InsertOrReplaceAllAsync(purchaseOrderItems).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}
	}
}
