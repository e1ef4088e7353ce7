/*
 * Posts new purchase orders and then moves every local reference from the negative Id to the
 * server's Id. Run selects orders with a negative Id that belong to a positive OrderId and applies
 * the post delay the same way the item sender does. It posts these orders one by one.
 * PerformPurchaseOrderIdUpdate works inside the ReplaceIdAsync callback, so the order's items and
 * attachment links are repointed on the same connection.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Common.Database;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class PurchaseOrderNewEntitySendingComponent : BaseSyncComponent
	{
		public PurchaseOrderNewEntitySendingComponent(bool usePostDelay = false) : base(usePostDelay)
		{

		}

		public override async Task Run(CancellationToken ct)
		{
			try
			{
				List<PurchaseOrder> arr;

				if (postDelayMinutes > 0)
				{
					arr = await DM.CDB.GetAllWhereAsync<PurchaseOrder>(x => x.Id < 0 && x.OrderId > 0 && (x.LastUpdatedDateTime < postComparisonTime || x.IgnorePostDelay == true)).ConfigureAwait(false);
				}
				else
				{
					arr = await DM.CDB.GetAllWhereAsync<PurchaseOrder>(x => x.Id < 0 && x.OrderId > 0).ConfigureAwait(false);
				}

				foreach (var po in arr)
				{
					var response = await RENTADEXService.Instance.AddNewPurchaseOrder(po);
					// A failed request or zero Id stops the loop, so later orders keep their
					// negative Ids and are not posted in this run.
					if (response.HasRequestFailed(out var newId) || newId == 0)
						return;

					await PerformPurchaseOrderIdUpdate(po, newId, true).ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
			}
		}

		public Task PerformPurchaseOrderIdUpdate(PurchaseOrder po, int newId, bool shouldPerformReplace)
		{
			// The old Id is captured first so the callback can still match child rows on it. For
			// example, oldId -3 and newId 1250 turn every PurchaseOrderId of -3 into 1250.
			var oldId = po.Id;

			return po.ReplaceIdAsync(newId, shouldPerformReplace, conn =>
			{
				var poItems = conn.Query<PurchaseOrderItem>(String.Format(@"SELECT {0}, {1} FROM {2} WHERE {3} = {4}", nameof(PurchaseOrderItem.Id), nameof(PurchaseOrderItem.PurchaseOrderId), nameof(PurchaseOrderItem), nameof(PurchaseOrderItem.PurchaseOrderId), oldId));

				foreach (var item in poItems)
				{
					if (item == null)
						continue;

					// Items that already have a positive server Id get a LocalChange holding the
					// old and new PurchaseOrderId. Items with non-positive Ids get none, and once
					// their PurchaseOrderId is positive the new-item sender's filter selects them.
					if (item.Id > 0)
					{
                        DM.CDB.SaveLocalChange(conn, new LocalChange
                        {
                            EntityId = item.Id,
                            EntityType = nameof(PurchaseOrderItem),
                            EntityField = nameof(PurchaseOrderItem.PurchaseOrderId),
                            ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderItem), nameof(PurchaseOrderItem.PurchaseOrderId)),
                            OldValue = oldId.ToString(),
                            NewValue = newId.ToString()
                        });
                    }

					item.PurchaseOrderId = newId;
					conn.Execute($"UPDATE {nameof(PurchaseOrderItem)} SET {nameof(PurchaseOrderItem.PurchaseOrderId)} = {newId} WHERE {nameof(PurchaseOrderItem.PurchaseOrderId)} = {oldId}");
				}

				var poAttachments = conn.Query<PurchaseOrderAttachment>(String.Format(@"SELECT {0}, {1} FROM {2} WHERE {3} = {4}", nameof(PurchaseOrderAttachment.Id), nameof(PurchaseOrderAttachment.PurchaseOrderId), nameof(PurchaseOrderAttachment), nameof(PurchaseOrderAttachment.PurchaseOrderId), oldId));

				foreach (var attachment in poAttachments)
				{
					if (attachment == null)
						continue;

                    // Attachment links follow the same rule. Positive Ids log a LocalChange, and
                    // all links are repointed to newId, which lets the attachment sender's
                    // PurchaseOrderId > 0 filter select the unsent ones.
                    if (attachment.Id > 0)
                    {
                        DM.CDB.SaveLocalChange(conn, new LocalChange
                        {
                            EntityId = attachment.Id,
                            EntityType = nameof(PurchaseOrderAttachment),
                            EntityField = nameof(PurchaseOrderAttachment.PurchaseOrderId),
                            ValueType = EntityHelpers.GetValueType(nameof(PurchaseOrderAttachment), nameof(PurchaseOrderAttachment.PurchaseOrderId)),
                            OldValue = oldId.ToString(),
                            NewValue = newId.ToString()
                        });
                    }

					attachment.PurchaseOrderId = newId;
					conn.Execute($"UPDATE {nameof(PurchaseOrderAttachment)} SET {nameof(PurchaseOrderAttachment.PurchaseOrderId)} = {newId} WHERE {nameof(PurchaseOrderAttachment.PurchaseOrderId)} = {oldId}");
				}
			});

		}
	}
}
