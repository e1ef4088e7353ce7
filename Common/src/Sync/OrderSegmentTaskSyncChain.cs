using Common.Models.Generated;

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
            Add(RetrieveByReference<OrderSegmentTask>(nameof(OrderSegment), nameof(OrderSegmentTask.OrderSegmentId)));
        }
    }
}
