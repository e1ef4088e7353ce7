/*
 * Inventory stock at one warehouse, joined with item details, product categories, an obsolete
 * flag, the warehouse name, a default checklist inspection and audit fields. It implements
 * ISQLiteModel but carries no SQLite attributes.
 */
using System;

namespace Common.Models
{
    public class InventoryWarehouseData : ISQLiteModel
    {
        /// <summary>
        /// InventoryWarehouseId is a separate field from the Id that ISQLiteModel requires.
        /// </summary>
        public int InventoryWarehouseId { get; set; }
        /// <summary>
        /// The on-hand quantity may be null, while allocated and net available are plain doubles
        /// that default to 0.
        /// </summary>
        public double? QuantityOnHand { get; set; }
        public double MobileQuantityAllocated { get; set; }
        public double NetAvailable { get; set; }
        public byte? VistaINCo { get; set; }
        public int InventoryId { get; set; }
        public string Description { get; set; }
        public string InventoryNumber { get; set; }
        public int ProductCategoryId { get; set; }
        public int SubProductCategoryId { get; set; }
        public string CodeNumber { get; set; }

        public int SortOrder { get; set; }
        public bool Obsolete { get; set; }
        public int WarehouseId { get; set; }
        public string WarehouseName { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public int CreatedUserId { get; set; }
        public DateTime LastUpdatedDateTime { get; set; }
        public int LastUpdatedUserId { get; set; }
        public DateTime? DeletedDateTime { get; set; }
        public bool IsDeleted { get; set; }
        public int Id { get; set; }
		public int? DefaultChecklistInspectionId { get; set; }
		public string InspectionName { get; set; }
	}
}
