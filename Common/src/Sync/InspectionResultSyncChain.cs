/*
 * Runs the inspection result steps in this order: post new results, send updates, then remove
 * deleted items. It reports that it contains order data, and it passes the post-delay flag to the
 * post component.
 */
using Common.Models;

namespace Common.Sync
{
    public class InspectionResultSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public InspectionResultSyncChain(
            SyncChainIdentifier id = SyncChainIdentifier.InspectionData,
            bool usePostDelay = false) : base(id)
        {
            Add(new InspectionResultPostComponent(usePostDelay: usePostDelay));
            Add(new InspectionResultUpdateSendingComponent());
            Add(new InspectionResultDeletedItemRemovingComponent());
        }
    }
}
