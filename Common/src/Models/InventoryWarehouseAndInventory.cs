/*
 * Flat row that joins an inventory item's id, number and description with its default warehouse id
 * and a warehouse id, both nullable.
 */
namespace Common.Models
{
    public class InventoryWarehouseAndInventory
    {
        public int InventoryID { get; set; }
        public string InventoryNumber { get; set; }
        public string InventoryDescription { get; set; }
        public int? InventoryDefaultWarehouseID { get; set; }
        public int? WarehouseID { get; set; }
    }
}
