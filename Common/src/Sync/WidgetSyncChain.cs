/*
 * Sync chain with a single step that downloads the mobile widgets.
 */
namespace Common.Sync
{
    public class WidgetSyncChain : SyncChain
    {
        public WidgetSyncChain(SyncChainIdentifier identifier = SyncChainIdentifier.Widget)
            : base(identifier)
        {
            Add(new WidgetRetrieveDataComponent());
        }
    }
}
