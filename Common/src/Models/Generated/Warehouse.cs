/*
 * Models a stock location as a SQLite row with the ModelEntity audit columns. It also carries
 * flags, text descriptions, keys to an asset cost type, a warranty and a picture, and several
 * Ignore-marked collections and objects that SQLite never saves or fills. JSON passes through the
 * named converter, and the length constants are published for callers but not enforced by this
 * class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(Warehouse_JsonConverter))]
	public partial class Warehouse : ModelEntity
	{
		/// <summary>
		/// nameof produces the text "Warehouse" at compile time, so renaming the class also renames
		/// this constant.
		/// </summary>
		public const string TABLE_NAME = nameof(Warehouse);

		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		
		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		
		[JsonIgnore]
		public const int VANDESCRIPTION_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int WAREHOUSENAME_MAXLENGTH = 50;
		
		[JsonIgnore]
		public const int WAREHOUSENUMBER_MAXLENGTH = 50;

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		/// <summary>
		/// These collections are in memory only and stay null after a query. Code that walks them
		/// must either fill them or check for null.
		/// </summary>
		[Ignore]
		public IEnumerable<AssetCostType> AssetCostType { get; set; }

		/// <summary>
		/// Pairs with the DefaultACT object below, which SQLite does not load. Setting one does not
		/// update the other.
		/// </summary>
		[ForeignKey]
		public int? DefaultACTId { get; set; }

		[ForeignKey]
		public int? DefaultSACId { get; set; }

		public string Description { get; set; }

		[ForeignKey]
		public string ExternalId { get; set; }

		public string ExternalNumber { get; set; }

		[Ignore]
		public IEnumerable<Inspection> Inspection { get; set; }

		[Ignore]
		public IEnumerable<InventoryWarehouse> InventoryWarehouse { get; set; }

		/// <summary>
		/// Both flags are required but nullable. IsSource below has no required marking, so null is
		/// an expected value for it.
		/// </summary>
		[Required]
		public bool? IsActive { get; set; }

		[Required]
		public bool? IsFrozen { get; set; }
		
		public bool? IsSource { get; set; }

		public DateTime? LastIntegratedDateTime { get; set; }

		public string Notes { get; set; }

		[Ignore]
		public IEnumerable<OrderSegment> OrderSegment { get; set; }

		[Ignore]
		public IEnumerable<ShipTo> ShipTo { get; set; }

		public string VanDescription { get; set; }

		[ForeignKey]
		public int? VanPictureId { get; set; }

		public byte? VistaINCo { get; set; }

		[Required]
		public bool? WarehouseIsVan { get; set; }

		public string WarehouseName { get; set; }

		[Required]
		public string WarehouseNumber { get; set; }

		[ForeignKey]
		public int? WarrantyId { get; set; }

		/// <summary>
		/// Held in memory only and not bound to any key by SQLite. It stays null unless code
		/// assigns it.
		/// </summary>
		[Ignore]
		public Attachment Attachment { get; set; }

		[Ignore]
		public AssetCostType DefaultACT { get; set; }

		[Ignore]
		public Warranty Warranty { get; set; }
	}
}
