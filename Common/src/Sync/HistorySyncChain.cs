/*
 * Defines the history chain, which holds a single component that retrieves order history per site.
 */
namespace Common.Sync
{
    using Common.Models.Generated;

    public class HistorySyncChain : SyncChain
    {
        public HistorySyncChain(
            SyncChainIdentifier id = SyncChainIdentifier.History)
            : base(id)
        {
            Add(new HistoryRetrieveDataComponent());
        }

    }
}
