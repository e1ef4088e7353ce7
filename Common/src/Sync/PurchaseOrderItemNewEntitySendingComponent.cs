/*
 * Posts new purchase order items one at a time and gives each item its server Id. An item is sent
 * only if its Id is negative and its PurchaseOrderId and OrderSegmentId are already positive. When
 * a post delay is set, the item also needs a LastUpdatedDateTime before postComparisonTime, or
 * IgnorePostDelay set.
 */
using System;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Database;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class PurchaseOrderItemNewEntitySendingComponent : BaseSyncComponent
	{
		public PurchaseOrderItemNewEntitySendingComponent(bool usePostDelay = false) : base(usePostDelay)
		{

		}

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				var arr = postDelayMinutes > 0 ? 
					(await DM.CDB.GetAllWhereAsync<PurchaseOrderItem>(x => x.Id < 0 && x.PurchaseOrderId > 0 && x.OrderSegmentId > 0 && (x.LastUpdatedDateTime < postComparisonTime || x.IgnorePostDelay == true)).ConfigureAwait(false)) : 
					(await DM.CDB.GetAllWhereAsync<PurchaseOrderItem>(x => x.Id < 0 && x.PurchaseOrderId > 0 && x.OrderSegmentId > 0).ConfigureAwait(false));

				foreach (var poi in arr)
				{
					var response = await RENTADEXService.Instance.AddNewPurchaseOrderItem(poi).ConfigureAwait(false);
					// The first failed request or zero Id ends the whole run, so that item and all
					// later ones keep their negative Ids.
					if (response.HasRequestFailed(out var newId) || newId == 0)
						return;

					await poi.ReplaceIdAsync(newId).ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}
	}
}
