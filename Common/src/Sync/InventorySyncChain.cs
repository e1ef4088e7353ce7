namespace Common.Sync
{
    /// <summary>
    /// This class is general use for piecing together components into a sync chain to update Inventory.
    /// This is for use in the Equipbment Inventory Module.
    /// </summary>
    public class InventorySyncChain : SyncChain
    {
        /// <summary>
        /// Initiailze InventorySyncChain
        /// </summary>
        /// <param name="id">Identifier for this InventorySyncChain (Default value set)</param>
        public InventorySyncChain(SyncChainIdentifier id = SyncChainIdentifier.Inventory) : base(id)
        {
            // This chain holds only the inventory fetch; inventory attachments use their own
            // chain.
            Add(new InventoryRetrieveDataComponent());
        }
    }
}
