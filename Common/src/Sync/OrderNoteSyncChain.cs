using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// Notes deleted and written on the device go up, then notes deleted on the server are
    /// removed and the notes of the device's orders are downloaded.
    /// </summary>
    public class OrderNoteSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public OrderNoteSyncChain(SyncChainIdentifier id = SyncChainIdentifier.OrderNote, bool usePostDelay = false) : base(id)
        {
            Add(new DeletionSendingComponent(typeof(OrderNote), "{0}/{1}"));
            // A note deleted on the device takes its photo or sketch with it
            // (ItemDeletionHelper.DeleteOrderNote): the attachment's deletion goes up after it.
            Add(new DeletionSendingComponent(typeof(Attachment), "{0}/{1}"));
            Add(new OrderNoteNewEntitySendingComponent(usePostDelay));
            Add(new UpdateSendingComponent(typeof(OrderNote)));
            Add(new DeletedItemRemovingComponent(typeof(OrderNote)));
            Add(RetrieveByReference<OrderNote>(nameof(Order), nameof(OrderNote.OrderId)));
        }
    }
}
