/*
 * Assembles the purchase order sync steps in the order they run. Deletions are sent and removed
 * first. New purchase orders are posted before new items, downloads follow, and attachment links
 * come last.
 */
using Common.Models.Generated;
using Common.WebService;

namespace Common.Sync
{
	public class PurchaseOrderSyncChain : SyncChain
	{
		public override bool ContainsOrderData => true;

		public PurchaseOrderSyncChain(SyncChainIdentifier id = SyncChainIdentifier.PurchaseOrder, bool usePostDelay = false) : base(id)
		{
			Add(new DeletionSendingComponent(typeof(PurchaseOrderItem), "{0}/{1}"));
			Add(new DeletionSendingComponent(typeof(PurchaseOrder), "{0}/{1}"));
			Add(new DeletedItemRemovingComponent(typeof(PurchaseOrderAttachment)));
			Add(new DeletedItemRemovingComponent(typeof(PurchaseOrderItem)));
			Add(new DeletedItemRemovingComponent(typeof(PurchaseOrder)));

			// Posting orders first repoints their items' PurchaseOrderId to the server Id, and the
			// item sender requires that value to be positive.
			Add(new PurchaseOrderNewEntitySendingComponent(usePostDelay));
			Add(new UpdateSendingComponent(typeof(PurchaseOrder), null));
			Add(new PurchaseOrderItemNewEntitySendingComponent(usePostDelay));
			Add(new UpdateSendingComponent(typeof(PurchaseOrderItem), null));
			// Orders are downloaded before items and attachment links because those two steps
			// query on the local PurchaseOrder Ids.
			Add(new PurchaseOrderRetrieveDataComponent());
			Add(new PurchaseOrderItemRetrieveDataComponent());
			Add(new PurchaseOrderAttachmentNewEntitySendingComponent());
			Add(new PurchaseOrderAttachmentRetrieveDataComponent());
        }
	}
}
