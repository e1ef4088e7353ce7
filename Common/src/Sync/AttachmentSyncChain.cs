/*
 * Sync chain for attachments, flagged as holding order data, with one UpdateSendingComponent built
 * from the Attachment type name.
 */
using Common.Models.Generated;

namespace Common.Sync
{
	internal class AttachmentSyncChain : SyncChain
	{
		public override bool ContainsOrderData => true;
		public AttachmentSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Attachment) : base(id)
		{
			Add(new UpdateSendingComponent(nameof(Attachment)));
		}
	}
}
