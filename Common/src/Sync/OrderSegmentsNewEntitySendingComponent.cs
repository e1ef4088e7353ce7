/*
 * Run loads candidate segments through the table query and narrows them in memory by order and
 * post delay. It sends each one through SendSegment, which posts it and then rewrites OrderLine,
 * PunchClock, PurchaseOrderItem and queued LocalChange references to the server id. A failing
 * segment is reported on its own and the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    /// <summary>
    /// Posts segments created on the device (negative ids) once their order has a server id, then
    /// moves every local reference from the temporary id to the server's.
    /// </summary>
    public class OrderSegmentsNewEntitySendingComponent : BaseSyncComponent
    {
        /// <summary>
        /// orderId null sends the eligible segments of every order.
        /// </summary>
        public OrderSegmentsNewEntitySendingComponent(int? orderId = null, bool usePostDelay = false) : base(usePostDelay)
        {
            _orderId = orderId;
            _entityType = nameof(OrderSegment);
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // OrderId > 0 holds back segments whose order is itself still new; they are picked
                // up on a run after the order has a positive id.
                var segments = await CDB.Table<OrderSegment>().Where(x => x.Id < 0 && x.OrderId > 0 && x.IsDeleted == false).ToListAsync().ConfigureAwait(false);

                // A segment edited within the post delay waits for a later run.
                var toSend = segments.Where(x => (_orderId == null || x.OrderId == _orderId)
                    && (postComparisonTime == null || x.LastUpdatedDateTime < postComparisonTime || x.IgnorePostDelay == true));

                foreach (var segment in toSend)
                {
                    await SendSegment(segment).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }

        private async Task SendSegment(OrderSegment segment)
        {
            try
            {
                var oldId = segment.Id;

                // A failed post leaves the negative id, so the segment is selected again on the
                // next run.
                if ((await RENTADEXService.Instance.AddOrderSegment(segment).ConfigureAwait(false)).HasRequestFailed(out var newId))
                {
                    return;
                }

                await segment.ReplaceIdAsync(newId, c =>
                {
                    c.Execute("UPDATE OrderLine SET OrderSegmentId = ? WHERE OrderSegmentId = ?", newId, oldId);
                    c.Execute("UPDATE PunchClock SET OrderSegmentId = ? WHERE OrderSegmentId = ?", newId, oldId);
                    c.Execute("UPDATE PurchaseOrderItem SET OrderSegmentId = ? WHERE OrderSegmentId = ?", newId, oldId);
                    // Queued changes store ids as text: with a server id of 57, an OrderSegmentId
                    // of "-2" becomes "57".
                    c.Execute("UPDATE LocalChange SET NewValue = ? WHERE EntityField = ? AND NewValue = ?", newId.ToString(), "OrderSegmentId", oldId.ToString());
                }).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                await HandleExceptionWithDataAsync(e, segment).ConfigureAwait(false);
            }
        }
    }
}
