/*
 * Pushes locally created repair items (negative Id with positive EquipmentId and OrderId) to the
 * server, then rewrites local references to the server-assigned Id. For each pending item the
 * server is first asked for an existing repair item on that order and equipment, and a new one is
 * added only when none is found. ReplaceIdAsync then swaps the Id, with a callback that rewrites
 * PunchClock, OrderSegment, OrderLine and pending LocalChange rows. Orders that selected the item
 * are updated next, and their matching LocalChange records are uploaded as one-change bundles. A
 * non-null _orderId limits the run to that order.
 */
using static Common.Database.DM;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Common.Sync
{
    public class RepairItemNewEntitySendingComponent : BaseSyncComponent
    {
        public RepairItemNewEntitySendingComponent(int? orderId = null)
            : base(false)
        {
            // When null, every pending repair item is considered; otherwise only those of this
            // order.
            _orderId = orderId;
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var new_repair_item_query = "SELECT * FROM RepairItem WHERE Id < 0 AND EquipmentId > 0 AND OrderId > 0";
                if (_orderId.HasValue)
                {
                    // For example, _orderId 42 appends " AND OrderId = 42".
                    new_repair_item_query += $" AND {nameof(RepairItem.OrderId)} = {_orderId}";
                }

                var notSentRepairItems = await CDB.QueryAsync<RepairItem>(new_repair_item_query).ConfigureAwait(false);

                foreach (var repairItem in notSentRepairItems)
                {
                    // A non-null result is the server's existing Id for this order and equipment,
                    // and it is reused instead of adding a second item.
                    var newId = await RENTADEXService.Instance.CheckExistingRepairItemId(repairItem.OrderId, repairItem.EquipmentId).ConfigureAwait(false);
                    if (newId == null)
                    {
                        var response = await RENTADEXService.Instance.AddRepairItem(repairItem).ConfigureAwait(false);
                        if (response.HasGeneralErrors)
                        {
                            // The item keeps its negative Id, so the query picks it up again on a
                            // later run; the remaining items still proceed.
                            continue;
                        }
                        newId = response.Data.Results;
                    }

                    // The negative Id is captured here so the callback below can find the rows
                    // that still point at it.
                    var oldId = repairItem.Id;
                    var orderIds = new List<int>();

                    await repairItem.ReplaceIdAsync(newId.Value, connection =>
                    {
                        // Each table's references move from the temporary Id to the server Id, so
                        // the rows stay linked to the same repair item.
                        connection.Execute("UPDATE `PunchClock` SET RepairItemId = ? WHERE RepairItemId = ?", newId, oldId);
                        connection.Execute("UPDATE `OrderSegment` SET RepairItemId = ? WHERE RepairItemId = ?", newId, oldId);
                        connection.Execute("UPDATE `OrderLine` SET RepairItemId = ? WHERE RepairItemId = ?", newId, oldId);
                        // Queued edits that hold the old Id as text are rewritten so the upload
                        // carries the server Id; for example, NewValue -5 becomes 1234.
                        connection.Execute($"UPDATE `{nameof(LocalChange)}` SET {nameof(LocalChange.NewValue)} = {newId} WHERE {nameof(LocalChange.EntityField)} IN ('SelectedRepairItemId', '{nameof(OrderLine.RepairItemId)}') AND {nameof(LocalChange.NewValue)} = {oldId}");
                    }).ConfigureAwait(false);

                    // Reads back the just-rewritten changes; each change's EntityId is used as an
                    // Order Id in the update below.
                    orderIds = (await CDB.QueryAsync<LocalChange>($"SELECT * FROM `LocalChange` WHERE EntityField = 'SelectedRepairItemId' AND NewValue = ?", newId)).SelectDistinct(x => x.EntityId).ToList();
                    foreach (var orderId in orderIds)
                    {
                        // Makes the Order row agree with its queued SelectedRepairItemId change.
                        await CDB.ExecuteAsync("UPDATE `Order` SET SelectedRepairItemId = ? WHERE Id = ?", newId, orderId);
                    }

                    // LocalChange.NewValue is compared as text, so the filter below needs the Id
                    // as a string.
                    var newIdString = newId.ToString();

                    // Need to update the change bundles here.
                    var orderRepairItemChanges = await CDB.GetAllWhereAsync<LocalChange>(x => x.NewValue == newIdString &&
                         ((x.EntityType == "Order" && x.EntityField == "SelectedRepairItemId")
                           || (x.EntityType == "OrderSegment" && x.EntityField == "RepairItemId"))).ConfigureAwait(false);

                    // Each matching change gets its own bundle holding only that change and tagged
                    // with its entity type and Id.
                    var orderCBs = new List<ChangeBundle>();

                    foreach (var localChange in orderRepairItemChanges)
                    {
                        var lc = new List<LocalChange>() { localChange };
                        orderCBs.Add(new ChangeBundle()
                        {
                            LocalChanges = lc,
                            EntityType = localChange.EntityType,
                            EntityId = localChange.EntityId,
                            PatchContent = GetContent(lc, true, true)
                        });
                    }

                    await UploadChanges(orderCBs).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop for all remaining items; items already handled keep
                // their server Ids, and the rest stay negative for a later run.
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
