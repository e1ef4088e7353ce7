/*
 * Models one item line of a purchase order, tied to its order by PurchaseOrderId. ItemNumber,
 * InventoryId, UnitCount and UnitCost describe what is bought. The cost-type, segment and
 * unit-of-measure links are id columns next to Ignore objects that stay null on load.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Linq.Expressions;

	[JsonConverter(typeof(PurchaseOrderItem_JsonConverter))]
	public class PurchaseOrderItem : ModelEntity
	{
		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		/// <summary>
		/// A non-nullable double that defaults to 0 and is kept out of Newtonsoft's default JSON.
		/// Nothing in this class derives it from UnitCost and UnitCount. With UnitCost 2.5 and
		/// UnitCount 4, it still reads 0 until assigned.
		/// </summary>
		[JsonIgnore]
		public double TotalCost { get; set; }
		
		[JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 1000;
		public System.String Description { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> InventoryId { get; set; }
		
		[Ignore] public Common.Models.Generated.Inventory Inventory { get; set; }
		
		[JsonIgnore] public const int ITEMNUMBER_MAXLENGTH = 250;
		public System.String ItemNumber { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> JCCostTypeId { get; set; }
		
		[Ignore] public Common.Models.Generated.JCCostType JCCostType { get; set; }
		
		/// <summary>
		/// LineNumber is Required yet nullable, so it is null until set.
		/// </summary>
		[Required]
		public System.Nullable<System.Int32> LineNumber { get; set; }
		
		[JsonIgnore] public const int NOTES_MAXLENGTH = -1;
		public System.String Notes { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> OrderSegmentId { get; set; }
		
		[Ignore] public Common.Models.Generated.OrderSegment OrderSegment { get; set; }
		
		[Required][ForeignKey]
		public System.Nullable<System.Int32> PurchaseOrderId { get; set; }
		
		[Ignore] public Common.Models.Generated.PurchaseOrder PurchaseOrder { get; set; }
		
		/// <summary>
		/// Receiving is a Required flag that also starts as null.
		/// </summary>
		[Required]
		public System.Nullable<System.Boolean> Receiving { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> SMCostTypeId { get; set; }
		
		[Ignore] public Common.Models.Generated.SMCostType SMCostType { get; set; }
		
		public System.Nullable<System.Double> UnitCost { get; set; }
		
		public System.Nullable<System.Double> UnitCount { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> UnitOfMeasureId { get; set; }
		
		[Ignore] public Common.Models.Generated.UnitOfMeasure UnitOfMeasure { get; set; }
		
		/// <summary>
		/// The three Vista values are Nullable&lt;byte&gt;, so each holds null or 0 through 255.
		/// </summary>
		public System.Nullable<System.Byte> VistaMatlGroup { get; set; }
		
		public System.Nullable<System.Byte> VistaPOCo { get; set; }
		
		public System.Nullable<System.Byte> VistaSMCo { get; set; }
		
		[JsonIgnore]
		public System.Nullable<System.Boolean> IgnorePostDelay { get; set; }
		
	}
}
