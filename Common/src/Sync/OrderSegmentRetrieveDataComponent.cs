/*
 * Run gathers the positive, non-deleted order ids, or takes the one given, and asks the server for
 * the segments that reference them. It then upserts the result, and any failure is reported under
 * the segment entity name.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
    /// <summary>
    /// Downloads the segments of the orders held on the device (or of one order), overwriting the
    /// local rows with the same id.
    /// </summary>
    public class OrderSegmentRetrieveDataComponent : BaseSyncComponent
    {
        public OrderSegmentRetrieveDataComponent(int? orderId = null) : base(false)
        {
            _orderId = orderId;
            _entityType = nameof(OrderSegment);
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                // `Order` is quoted because ORDER is an SQL keyword; SelectDistinct drops repeated
                // ids.
                var orderIds = _orderId.HasValue
                    ? new[] { _orderId.Value }
                    : (await CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM `Order` WHERE Id > 0 AND IsDeleted = 0").ConfigureAwait(false)).SelectDistinct(x => x.Result).ToArray();

                // No orders means no server call.
                if (!orderIds.Any())
                {
                    return;
                }

                var segments = await RENTADEXService.Instance.GetItems<OrderSegment>(orderIds, nameof(OrderSegment.OrderId)).ConfigureAwait(false);
                // Only the returned ids are written; rows the server no longer returns are left in
                // place.
                await CDB.InsertOrReplaceAllAsync(segments).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
