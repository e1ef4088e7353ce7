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
    /// Downloads the lines of the segments held on the device (or of one order's segments),
    /// overwriting the local rows with the same id.
    /// </summary>
    public class OrderLinesRetrieveDataComponent : BaseSyncComponent
    {
        public OrderLinesRetrieveDataComponent() : this(null)
        {
        }

        public OrderLinesRetrieveDataComponent(int? orderId) : base(false)
        {
            _orderId = orderId;
            _entityType = nameof(OrderLine);
        }

        public override async Task Run(CancellationToken ct)
        {
            try
            {
                var sql = "SELECT Id AS Result FROM OrderSegment WHERE Id > 0 AND IsDeleted = 0";
                var segments = _orderId.HasValue
                    ? await CDB.QueryAsync<SingleColumnSelector<int>>(sql + " AND OrderId = ?", _orderId.Value).ConfigureAwait(false)
                    : await CDB.QueryAsync<SingleColumnSelector<int>>(sql).ConfigureAwait(false);

                var segmentIds = segments.SelectDistinct(x => x.Result).ToArray();
                if (!segmentIds.Any())
                {
                    return;
                }

                var lines = await RENTADEXService.Instance.GetItems<OrderLine>(segmentIds, nameof(OrderLine.OrderSegmentId)).ConfigureAwait(false);
                // A line keeps the link to its inspection result while the result is the device's
                // own (negative id) and the server's copy has none, as the inspection download does.
                var pending = (await CDB.QueryAsync<OrderLine>("SELECT Id, InspectionResultId FROM OrderLine WHERE InspectionResultId < 0").ConfigureAwait(false)).ToDictionary(x => x.Id, x => x.InspectionResultId);
                foreach (var line in lines.Where(x => !x.InspectionResultId.HasValue && pending.ContainsKey(x.Id)))
                {
                    line.InspectionResultId = pending[line.Id];
                }

                await CDB.InsertOrReplaceAllAsync(lines).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                ExceptionHandler.Instance.HandleSyncComponentException(e, _entityType);
            }
        }
    }
}
