using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// New segments go up first, then segments deleted on the server are removed and the
    /// segments of the device's orders are downloaded.
    /// </summary>
    public class OrderSegmentsSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public OrderSegmentsSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderSegments, bool usePostDelay = false) : base(id)
        {
            Add(new OrderSegmentsNewEntitySendingComponent(null, usePostDelay));
            Add(new UpdateSendingComponent(typeof(OrderSegment), x => x.EntityId > 0 && x.IsReadyToSend));
            Add(new DeletedItemRemovingComponent(typeof(OrderSegment)));
            Add(new OrderSegmentRetrieveDataComponent());
        }
    }
}
