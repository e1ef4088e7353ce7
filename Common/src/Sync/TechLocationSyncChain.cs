/*
 * Sync chain with one step that sends tech locations. It reports that it contains order data.
 */
namespace Common.Sync
{
    public class TechLocationSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public TechLocationSyncChain(SyncChainIdentifier id = SyncChainIdentifier.TechLocation)
            : base(id)
        {
            Add(new TechLocationNewEntitySendingComponent());
        }
    }
}
