/*
 * Adds, in this order, a step that sends SerialNumber updates and the step that downloads changed
 * serial numbers.
 */
using Common.Models;
using System.Linq.Expressions;

namespace Common.Sync
{
    public class SerialNumberSendingSyncChain : SyncChain
    {
        public SerialNumberSendingSyncChain(SyncChainIdentifier id = SyncChainIdentifier.SerialNumberSending) : base(id)
        {
            Add(new UpdateSendingComponent(nameof(Models.Generated.SerialNumber)));
            Add(new SerialNumberRetrieveDataComponent());
        }
    }
}
