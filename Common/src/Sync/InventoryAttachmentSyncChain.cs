namespace Common.Sync
{
    /// <summary>
    /// This class is general use for piecing together components into a sync chain to update Inventory Attachments.
    /// This is for use in the Equipbment Inventory Module.
    /// </summary>
    public class InventoryAttachmentSyncChain : SyncChain
    {
        /// <summary>
        /// Initiailze InventoryAttachmentSyncChain
        /// </summary>
        /// <param name="id">Identifier for this InventoryAttachmentSyncChain (Default value set)</param>
        public InventoryAttachmentSyncChain(SyncChainIdentifier id = SyncChainIdentifier.InventoryAttachment) : base(id)
        {
            // This chain holds only the inventory attachment fetch.
            Add(new InventoryAttachmentRetrieveDataComponent());
        }
    }
}
