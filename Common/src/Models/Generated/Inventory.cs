using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Read and written through Inventory_JsonConverter. Properties marked [Ignore] are left out of
	/// the SQLite table, and whether they travel in JSON is decided by that converter.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(Inventory_JsonConverter))]
	public class Inventory : ModelEntity
	{
		public const string TABLE_NAME = nameof(Inventory);

		// Max Lengths
		//  (Length of CostECM)
		[Newtonsoft.Json.JsonIgnore]
		public const int COSTECM_MAXLENGTH = 1;
		//  (Length of DefaultManufacturerName)
		[Newtonsoft.Json.JsonIgnore]
		public const int DEFAULTMANUFACTURERNAME_MAXLENGTH = 50;
		//  (Length of Description)
		[Newtonsoft.Json.JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 1000;
		//  (Length of ExternalId)
		[Newtonsoft.Json.JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		//  (Length of ExternalNumber)
		[Newtonsoft.Json.JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		//  (Length of Information)
		[Newtonsoft.Json.JsonIgnore]
		public const int INFORMATION_MAXLENGTH = 250;
		//  (Length of InventoryNumber)
		[Newtonsoft.Json.JsonIgnore]
		public const int INVENTORYNUMBER_MAXLENGTH = 250;
		//  (Length of ManufacturerItemNumber)
		[Newtonsoft.Json.JsonIgnore]
		public const int MANUFACTURERITEMNUMBER_MAXLENGTH = 50;
		//  (Length of Notes)
		[Newtonsoft.Json.JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		//  (Length of PriceECM)
		[Newtonsoft.Json.JsonIgnore]
		public const int PRICEECM_MAXLENGTH = 1;
		//  (Length of SortDescription)
		[Newtonsoft.Json.JsonIgnore]
		public const int SORTDESCRIPTION_MAXLENGTH = 250;
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// Audit columns are inherited from ModelEntity and overridden so they become columns of
		/// this table.
		/// </summary>
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		/// <summary>
		/// Soft delete: rows flagged IsDeleted stay in the table, so queries for live items have to
		/// filter on this flag.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from ActivityDate)
		[Required]
		public DateTime? ActivityDate { get; set; }
		// (from ActivityId)
		[Required]
		[ForeignKey]
		public int? ActivityId { get; set; }
		// (from CommissionPercent)
		[Required]
		public double? CommissionPercent { get; set; }
		// (from CommissionTypeId)
		[ForeignKey]
		public int? CommissionTypeId { get; set; }
		// (from Cost)
		public double? Cost { get; set; }
		// (from CostECM)
		public string CostECM { get; set; }
		// (from DefaultChecklistInspectionId)
		[ForeignKey]
		public int? DefaultChecklistInspectionId { get; set; }
		// (from DefaultManufacturerName)
		public string DefaultManufacturerName { get; set; }
		// (from DefaultVendorId)
		[ForeignKey]
		public int? DefaultVendorId { get; set; }
		// (from DefaultWarehouseId)
		[Required]
		[ForeignKey]
		public int? DefaultWarehouseId { get; set; }
		// (from Description)
		[Required]
		public string Description { get; set; }
		// (from EquipmentTypeId)
		[ForeignKey]
		public int? EquipmentTypeId { get; set; }
		// (from ExternalId)
		[ForeignKey]
		public string ExternalId { get; set; }
		// (from ExternalNumber)
		public string ExternalNumber { get; set; }
		// (from Information)
		public string Information { get; set; }
		// (from InventoryNumber)
		[Required]
		public string InventoryNumber { get; set; }
		// (from IsActive)
		[Required]
		public bool? IsActive { get; set; }
		// (from IsChecklistInspectionRequired)
		[Required]
		public bool? IsChecklistInspectionRequired { get; set; }
		// (from JCCostTypeId)
		[ForeignKey]
		public int? JCCostTypeId { get; set; }
		// (from LastIntegratedDateTime)
		public DateTime? LastIntegratedDateTime { get; set; }
		// (from LinkSortDescription)
		[Required]
		public bool? LinkSortDescription { get; set; }
		// (from Lotted)
		[Required]
		public bool? Lotted { get; set; }
		// (from ManufacturerItemNumber)
		public string ManufacturerItemNumber { get; set; }
		// (from Notes)
		public string Notes { get; set; }
		// (from Obsolete)
		[Required]
		public bool? Obsolete { get; set; }
		// (from ObsoleteDate)
		public DateTime? ObsoleteDate { get; set; }
		// (from PayCommission)
		[Required]
		public bool? PayCommission { get; set; }
		// (from Price)
		public double? Price { get; set; }
		// (from PriceECM)
		public string PriceECM { get; set; }
		// (from ProductCategoryId)
		[ForeignKey]
		public int? ProductCategoryId { get; set; }
		// (from PurchaseUnitOfMeasureId)
		[ForeignKey]
		public int? PurchaseUnitOfMeasureId { get; set; }
		// (from SalesUnitOfMeasureId)
		[ForeignKey]
		public int? SalesUnitOfMeasureId { get; set; }
		// (from Serialized)
		[Required]
		public bool? Serialized { get; set; }
		// (from ShelfLifeDays)
		[Required]
		public int? ShelfLifeDays { get; set; }
		// (from SortDescription)
		[Required]
		public string SortDescription { get; set; }
		// (from SubProductCategoryId)
		[ForeignKey]
		public int? SubProductCategoryId { get; set; }
		// (from Taxable)
		[Required]
		public bool? Taxable { get; set; }
		// (from UnitOfMeasureId)
		[ForeignKey]
		public int? UnitOfMeasureId { get; set; }
		// (from UpdateNewEquipment)
		[Required]
		public bool? UpdateNewEquipment { get; set; }
		// (from VistaMatlGroup)
		public byte? VistaMatlGroup { get; set; }
		// (from VolumeIndicatorId)
		[ForeignKey]
		public int? VolumeIndicatorId { get; set; }
		// (from WarrantyId)
		[ForeignKey]
		public int? WarrantyId { get; set; }
		// (from Weight)
		public float? Weight { get; set; }
		// (from Id)
		// Relationships
		//  (Inventory to Equipment)
		//   Included as a Table
		[Ignore]
		public IEnumerable<Equipment> Equipment { get; set; }
		//  (Inventory to EquipmentPMLine)
		//   Included as a Table
		[Ignore]
		public IEnumerable<EquipmentPMLine> EquipmentPMLine { get; set; }
		//  (Inventory to InventoryAttachment)
		//   Included as a Table
		[Ignore]
		public IEnumerable<InventoryAttachment> InventoryAttachment { get; set; }
		//  (Inventory to InventoryWarehouse)
		//   Included as a Table
		[Ignore]
		public IEnumerable<InventoryWarehouse> InventoryWarehouse { get; set; }
		//  (Inventory to PartCausingFailure)
		//   Included as a Table
		[Ignore]
		public IEnumerable<PartCausingFailure> PartCausingFailure { get; set; }
		//  (Inventory to PurchaseOrderItem)
		//   Included as a Table
		[Ignore]
		public IEnumerable<PurchaseOrderItem> PurchaseOrderItem { get; set; }
		//  (Inventory to SerialNumber)
		//   Included as a Table
		[Ignore]
		public IEnumerable<SerialNumber> SerialNumber { get; set; }
		//  (Inventory to Inspection)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Inspection DefaultChecklistInspection { get; set; }
		//  (Inventory to Vendor)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Vendor DefaultVendor { get; set; }
		//  (Inventory to Warehouse)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Warehouse DefaultWarehouse { get; set; }
		//  (Inventory to EquipmentPricing)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public EquipmentPricing EquipmentPricing { get; set; }
		//  (Inventory to JCCostType)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public JCCostType JCCostType { get; set; }
		//  (Inventory to ProductCategory)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public ProductCategory ProductCategory { get; set; }
		//  (Inventory to UnitOfMeasure)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public UnitOfMeasure PurchaseUnitOfMeasure { get; set; }
		//  (Inventory to UnitOfMeasure)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public UnitOfMeasure SalesUnitOfMeasure { get; set; }
		//  (Inventory to SubProductCategory)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public SubProductCategory SubProductCategory { get; set; }
		//  (Inventory to UnitOfMeasure)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public UnitOfMeasure UnitOfMeasure { get; set; }
		//  (Inventory to VolumeIndicator)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public VolumeIndicator VolumeIndicator { get; set; }
		//  (Inventory to Warranty)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Warranty Warranty { get; set; }
		/// <summary>
		/// Leaves every property at its default. The nullable [Required] columns therefore start as
		/// null and must be set before the row is stored or sent.
		/// </summary>
		public Inventory()
		{
		}
	}
}
