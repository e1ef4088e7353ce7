/*
 * Sync chain with one component that pulls site attachments.
 */
using Common.Models;
using Common.Models.Generated;

namespace Common.Sync
{
    public class SiteAttachmentSyncChain : SyncChain
    {
        public SiteAttachmentSyncChain(SyncChainIdentifier id = SyncChainIdentifier.SiteAttachment) : base(id)
        {
            Add(new SiteAttachmentRetrieveDataComponent());
        }
    }
}
