using SQLite;
using System;

namespace Common.Models.Generated
{
	/// <summary>
	/// Stock and cost figures for one Inventory item at one Warehouse, linked through InventoryId
	/// and WarehouseId.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(InventoryWarehouse_JsonConverter))]
	public class InventoryWarehouse : ModelEntity
	{
		// Max Lengths
		//  (Length of Notes)
		[Newtonsoft.Json.JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		//  (Length of TagNumber)
		[Newtonsoft.Json.JsonIgnore]
		public const int TAGNUMBER_MAXLENGTH = 50;
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// Audit columns inherited from ModelEntity and overridden so they map onto this table.
		/// </summary>
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		/// <summary>
		/// Soft delete flag; the stock row stays stored when marked deleted.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from AssetCostTypeId)
		[Required]
		[ForeignKey]
		public int? AssetCostTypeId { get; set; }
		// (from AverageCost)
		[Required]
		public double? AverageCost { get; set; }
		// (from DateOfLastSale)
		public DateTime? DateOfLastSale { get; set; }
		// (from FrozenQuantity)
		public double? FrozenQuantity { get; set; }
		// (from InventoryId)
		[Required]
		[ForeignKey]
		public int? InventoryId { get; set; }
		// (from IsActive)
		[Required]
		public bool? IsActive { get; set; }
		// (from LastCost)
		[Required]
		public double? LastCost { get; set; }
		// (from MinimumQuantity)
		[Required]
		public double? MinimumQuantity { get; set; }
		// (from NetAvailable)
		public double? NetAvailable { get; set; }
		// (from NormalDeliveryTime)
		[Required]
		public int? NormalDeliveryTime { get; set; }
		// (from Notes)
		public string Notes { get; set; }
		// (from PhysicalCount)
		public double? PhysicalCount { get; set; }
		// (from Price)
		[Required]
		public double? Price { get; set; }
		// (from PTD_Costs)
		[Required]
		public double? PTD_Costs { get; set; }
		// (from PTD_Quantity)
		[Required]
		public double? PTD_Quantity { get; set; }
		// (from PTD_Sales)
		[Required]
		public double? PTD_Sales { get; set; }
		// (from QuantityAllocated)
		[Required]
		public double? QuantityAllocated { get; set; }
		// (from QuantityLastSold)
		[Required]
		public double? QuantityLastSold { get; set; }
		// (from QuantityOnHand)
		[Required]
		public double? QuantityOnHand { get; set; }
		// (from QuantityOnOrder)
		[Required]
		public double? QuantityOnOrder { get; set; }
		// (from QuantitySold)
		[Required]
		public double? QuantitySold { get; set; }
		// (from ReceivedQuantity)
		[Required]
		public double? ReceivedQuantity { get; set; }
		// (from ReorderQuantity)
		[Required]
		public double? ReorderQuantity { get; set; }
		// (from SACId)
		[Required]
		[ForeignKey]
		public int? SACId { get; set; }
		// (from StandardCost)
		[Required]
		public double? StandardCost { get; set; }
		// (from TagNumber)
		public string TagNumber { get; set; }
		// (from VendorLeadTime)
		[Required]
		public int? VendorLeadTime { get; set; }
		// (from VistaINCo)
		public byte? VistaINCo { get; set; }
		// (from WarehouseId)
		[Required]
		[ForeignKey]
		public int? WarehouseId { get; set; }
		// (from YTD_Costs)
		[Required]
		public double? YTD_Costs { get; set; }
		// (from YTD_Quantity)
		[Required]
		public double? YTD_Quantity { get; set; }
		// (from YTD_Sales)
		[Required]
		public double? YTD_Sales { get; set; }
		// (from Id)
		// Relationships
		//  (InventoryWarehouse to AssetCostType)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public AssetCostType AssetCostType { get; set; }
		//  (InventoryWarehouse to Inventory)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Inventory Inventory { get; set; }
		//  (InventoryWarehouse to Warehouse)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Warehouse Warehouse { get; set; }
		/// <summary>
		/// Quantities and costs are nullable doubles and start as null, not zero. Code that adds
		/// them up must handle null explicitly.
		/// </summary>
		public InventoryWarehouse()
		{
		}
	}
}
