/*
 * Downloads purchase orders for every local, non-deleted order with a positive Id. It keeps only
 * orders that are completed or were created by the logged-in user, and each result carries its
 * Vendor expansion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Database;
using Common.Models;
using Common.Models.Generated;
using Common.Extensions;
using Common.WebService;

namespace Common.Sync
{
	class PurchaseOrderRetrieveDataComponent : BaseSyncComponent
	{
		public override async Task Run(CancellationToken ct)
		{
			try
			{
				var orders = await DM.CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM `Order` WHERE Id > 0 AND IsDeleted = 0").ConfigureAwait(false);
				var arr = orders.Select(x => x.Result).ToList();

				var purchaseOrders = await RENTADEXService.Instance.GetItems<PurchaseOrder>(
					arr,
					"OrderId", null,
					new string[] { "*" },
					new List<string>(new [] { nameof(PurchaseOrder.Vendor) }),
					filter: $"({nameof(PurchaseOrder.Completed)} eq true or {nameof(PurchaseOrder.CreatedUserId)} eq {RENTADEXService.Instance.LoggedInUserId})"
				).ConfigureAwait(false);

				// Vendors with positive Ids are stored before the purchase orders that reference
				// them.
				if (purchaseOrders.Any()) await DM.CDB.InsertOrReplaceAllAsync(purchaseOrders.SelectWhere(x => x.Vendor,x => x.Id > 0)).ConfigureAwait(false);
				if (purchaseOrders.Any()) await DM.CDB.InsertOrReplaceAllAsync(purchaseOrders).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}
	}
}
