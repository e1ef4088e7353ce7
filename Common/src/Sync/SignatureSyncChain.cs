/*
 * Sync chain for signatures: it sends deletions, new signatures and updates first, then removes
 * items deleted on the server and pulls signatures and their attachments.
 */
using Common.Models;
using Common.Models.Generated;
using System.Linq.Expressions;

namespace Common.Sync
{
    public class SignatureSyncChain : SyncChain
    {
        public override bool ContainsOrderData => true;

        public SignatureSyncChain(SyncChainIdentifier id = SyncChainIdentifier.Signature) : base(id)
        {
            //SEND CHANGES TO NEW SIGNATURES
            Add(new DeletionSendingComponent(typeof(Signature), "{0}/{1}"));
            // New signatures are sent before updates, which run against the ids they receive.
            Add(new SignatureNewEntitySendingComponent());
            Add(new UpdateSendingComponent(typeof(Signature)));

            //REMOVE DELETED ITEMS, PULL RECORDS WITH SIGNATURE
            Add(new DeletedItemRemovingComponent(typeof(Signature)));
            Add(new SignatureRetrieveDataComponent());
        }
	}
}
