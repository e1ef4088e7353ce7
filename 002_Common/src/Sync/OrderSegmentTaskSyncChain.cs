using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.WebService;
using static Common.Database.DM;

namespace Common.Sync
{
    /// <summary>
    /// Completed segment tasks go up, then the tasks of the device's segments are downloaded.
    /// </summary>
    public class OrderSegmentTaskSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public OrderSegmentTaskSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderSegmentTask) : base(id)
        {
            Add(new UpdateSendingComponent(typeof(OrderSegmentTask)));
            Add(new RetrieveDataComponent<OrderSegmentTask>(GetSegmentTasks, x => CDB.InsertOrReplaceAllAsync(x), null));
        }

        private static async Task<IEnumerable<OrderSegmentTask>> GetSegmentTasks()
        {
            var segments = await CDB.QueryAsync<SingleColumnSelector<int>>("SELECT Id AS Result FROM OrderSegment WHERE Id > 0 AND IsDeleted = 0").ConfigureAwait(false);
            var segmentIds = segments.SelectDistinct(x => x.Result).ToArray();

            return segmentIds.Any()
                ? await RENTADEXService.Instance.GetItems<OrderSegmentTask>(segmentIds, nameof(OrderSegmentTask.OrderSegmentId)).ConfigureAwait(false)
                : Enumerable.Empty<OrderSegmentTask>();
        }
    }
}
