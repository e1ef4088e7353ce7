/*
 * Reuses the inventory picker's search, count and section logic unchanged, but reads one row per
 * warehouse stock record by overriding only the query pieces.
 */
using Common.Attributes;

using Forms.Views;

namespace Forms.ViewModels
{
    /// <summary>
    /// Picks inventory from the technician's source warehouse: each row is a warehouse's stock of
    /// an item, with what it has available.
    /// </summary>
    [ViewType(typeof(InventoryListPage), null, null, 0, true)]
    public class InventoryWarehouseListViewModel : InventoryListViewModel
    {
        public InventoryWarehouseListViewModel(bool singleSelect = false, bool showHeader = true) : base(singleSelect, showHeader)
        {
        }

        /// <summary>
        /// Id is the stock record's id, so one item held in a warehouse gets its own row; missing
        /// quantities read as 0.
        /// </summary>
        protected override string SelectColumns =>
            "iw.Id AS Id, iw.Id AS InventoryWarehouseId, i.Id AS InventoryId, i.InventoryNumber, i.Description, i.ProductCategoryId, " +
            "i.SubProductCategoryId, IFNULL(i.Obsolete, 0) AS Obsolete, i.DefaultChecklistInspectionId, " +
            "iw.WarehouseId, w.WarehouseName, IFNULL(iw.QuantityOnHand, 0) AS QuantityOnHand, IFNULL(iw.NetAvailable, 0) AS NetAvailable";

        /// <summary>
        /// The ServiceTech join keeps only stock in the current technician's source warehouse and
        /// drops deleted stock records or items.
        /// </summary>
        protected override string FromClause =>
            "FROM InventoryWarehouse AS iw INNER JOIN Inventory AS i ON i.Id = iw.InventoryId " +
            "INNER JOIN Warehouse AS w ON w.Id = iw.WarehouseId " +
            "INNER JOIN ServiceTech AS st ON st.SourceWarehouseId = iw.WarehouseId " +
            "WHERE st.Id = ? AND iw.IsDeleted = 0 AND i.IsDeleted = 0 ";

        /// <summary>
        /// Fills the single placeholder in FromClause and is read anew on each use.
        /// </summary>
        protected override object[] FromArgs => new object[] { MobileApp.CurrentApp.CurrentTechId };
    }
}
