using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// Sends new repair items first, then removes repair items that were deleted.
    /// </summary>
    public class RepairItemSyncChain : SyncChain
    {
        //repair items -> order data for the order that the repair item is attached to.
        public override bool ContainsOrderData => true;

        public RepairItemSyncChain(SyncChainIdentifier id = SyncChainIdentifier.RepairItem)
            : base(id)
        {
            Add(new RepairItemNewEntitySendingComponent());
            Add(new DeletedItemRemovingComponent(typeof(RepairItem)));
        }
    }
}
