/*
 * Builds the inventory warehouse sync chain, adding local removal of deleted InventoryWarehouse
 * records before retrieval of changed ones.
 */
using Common.Models.Generated;

namespace Common.Sync
{
    public class InventoryWarehouseSyncChain : SyncChain
    {
        public InventoryWarehouseSyncChain(SyncChainIdentifier id = SyncChainIdentifier.InventoryWarehouse)
            : base(id)
        {
            Add(new DeletedItemRemovingComponent(typeof(InventoryWarehouse)));
            Add(new InventoryWarehouseRetrieveDataComponent());
        }
    }
}
