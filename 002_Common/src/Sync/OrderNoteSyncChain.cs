using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// Notes written on the device go up, then notes deleted on the server are removed and the
    /// notes of the device's orders are downloaded.
    /// </summary>
    public class OrderNoteSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public OrderNoteSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderNote, bool usePostDelay = false) : base(id)
        {
            Add(new OrderNoteNewEntitySendingComponent(usePostDelay));
            Add(new UpdateSendingComponent(typeof(OrderNote)));
            Add(new DeletedItemRemovingComponent(typeof(OrderNote)));
            Add(RetrieveByReference<OrderNote>(nameof(Order), nameof(OrderNote.OrderId)));
        }
    }
}
