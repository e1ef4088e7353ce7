/*
 * Run picks candidates with one SQL query and hands them one at a time to SendEquipment.
 * SendEquipment posts each piece and, when the post succeeds, rewrites every local reference from
 * the temporary negative id to the server's. Failures are caught at two levels: a failing query
 * ends the run, while a failing piece is reported and the loop moves on to the next.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    /// <summary>
    /// Posts equipment created on the device (negative ids) whose site and serial number are
    /// known to the server, then points repair items, meters, attachments, child equipment and
    /// queued changes at the server id. With an order, only equipment on that order's repair
    /// items is sent.
    /// </summary>
    public class EquipmentNewEntitySendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// orderId null sends every eligible piece; _entityType names the entity in exception
        /// reports.
        /// </summary>
        public EquipmentNewEntitySendingComponent(int? orderId = null, bool usePostDelay = false) : base(usePostDelay)
        {
            _orderId = orderId;
            _entityType = nameof(Equipment);
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // A site or serial number that is still the device's own (negative id) holds the
                // equipment back: SiteId -5 is skipped until that site has a positive id, while
                // SiteId null or 12 passes.
                var query = "SELECT e.* FROM Equipment e WHERE e.Id < 0 AND e.IsDeleted = 0 AND (e.SiteId IS NULL OR e.SiteId > 0) AND (e.SerialNumberId IS NULL OR e.SerialNumberId > 0)";
                // With an order, the subquery keeps only equipment named by that order's repair
                // items, bound through the ? parameter.
                var equipments = _orderId.HasValue
                    ? await CDB.QueryAsync<Equipment>(query + " AND e.Id IN (SELECT EquipmentId FROM RepairItem WHERE OrderId = ?)", _orderId.Value).ConfigureAwait(false)
                    : await CDB.QueryAsync<Equipment>(query).ConfigureAwait(false);

                foreach (var equipment in equipments)
                {
                    // A piece edited within the post delay waits for a later run.
                    if (postComparisonTime != null && equipment.LastUpdatedDateTime >= postComparisonTime && equipment.IgnorePostDelay != true)
                    {
                        // IgnorePostDelay null counts as false here; only true sends a recently
                        // edited piece at once.
                        continue;
                    }

                    await SendEquipment(equipment).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task SendEquipment(Equipment equipment)
        {
            try
            {
                // Kept before the post so the callback's updates can still match rows that point
                // at the temporary id.
                var oldId = equipment.Id;

                if ((await RENTADEXService.Instance.AddNewEquipment(equipment).ConfigureAwait(false)).HasRequestFailed(out var newId))
                {
                    // On failure nothing local changes, so the piece keeps its negative id and the
                    // query selects it again on the next run.
                    return;
                }

                await equipment.ReplaceIdAsync(newId, c =>
                {
                    c.Execute("UPDATE RepairItem SET EquipmentId = ? WHERE EquipmentId = ?", newId, oldId);
                    c.Execute("UPDATE EquipmentMeter SET EquipmentId = ? WHERE EquipmentId = ?", newId, oldId);
                    c.Execute("UPDATE EquipmentAttachment SET EquipmentId = ? WHERE EquipmentId = ?", newId, oldId);
                    c.Execute("UPDATE Equipment SET ParentEquipmentId = ? WHERE ParentEquipmentId = ?", newId, oldId);
                    // LocalChange holds values as text, so ids are compared as strings: with a
                    // server id of 1042, a queued EquipmentId or ParentEquipmentId of "-3" becomes
                    // "1042".
                    c.Execute("UPDATE LocalChange SET NewValue = ? WHERE EntityField IN ('EquipmentId', 'ParentEquipmentId') AND NewValue = ?", newId.ToString(), oldId.ToString());
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, equipment).ConfigureAwait(false);
            }
        }
    }
}
