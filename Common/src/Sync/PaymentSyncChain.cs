using Common.Models.Generated;

namespace Common.Sync
{
    /// <summary>
    /// Collected payments go up as patches, then the payments of the device's orders are
    /// downloaded.
    /// </summary>
    public class PaymentSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public PaymentSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Payment) : base(id)
        {
            Add(new UpdateSendingComponent(typeof(Payment)));
            Add(RetrieveByReference<Payment>(nameof(Order), nameof(Payment.OrderId)));
        }
    }
}
