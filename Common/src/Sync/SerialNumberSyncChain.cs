/*
 * Adds the step that sends new serial numbers, followed by the SerialNumber update-sending step
 * only when shouldSyncUpdates is true.
 */
using Common.Models;
using System.Linq.Expressions;

namespace Common.Sync
{
    public class SerialNumberSyncChain : SyncChain
    {
        public SerialNumberSyncChain(SyncChainIdentifier id = SyncChainIdentifier.SerialNumber, bool shouldSyncUpdates = false) : base(id)
        {
            Add(new SerialNumberNewEntitySendingComponent());
            if (shouldSyncUpdates)
            {
                Add(new UpdateSendingComponent(nameof(Models.Generated.SerialNumber)));
            }
        }
    }
}
