/*
 * Represents a purchase order under an order. OrderId is its Required link, and VendorId and
 * PurchaseOrderPayTermsId are optional ones; each is an id column beside an Ignore object that the
 * table mapping skips. Its attachments and items are collections held outside the table, and those
 * child rows point back through their own PurchaseOrderId. JSON goes through
 * PurchaseOrder_JsonConverter.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	[JsonConverter(typeof(PurchaseOrder_JsonConverter))]
	public class PurchaseOrder : ModelEntity
	{
		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> Completed { get; set; }
		
		[JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 1000;
		public System.String Description { get; set; }
		
		public System.Nullable<System.DateTime> ExpectedDate { get; set; }
		
		/// <summary>
		/// LineCount is a stored value. Nothing in this class counts PurchaseOrderItem to fill it,
		/// so it can differ from the number of items.
		/// </summary>
		public System.Nullable<System.Int32> LineCount { get; set; }
		
		[JsonIgnore] public const int NOTES_MAXLENGTH = -1;
		public System.String Notes { get; set; }
		
		[Required][ForeignKey]
		public System.Nullable<System.Int32> OrderId { get; set; }
		
		[Ignore] public Common.Models.Generated.Order Order { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.PurchaseOrderAttachment> PurchaseOrderAttachment { get; set; }
		
		public System.Nullable<System.DateTime> PurchaseOrderDate { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.PurchaseOrderItem> PurchaseOrderItem { get; set; }
		
		/// <summary>
		/// PurchaseOrderNumber is Required and limited to 50 characters. Being a string, it starts
		/// as null on a new instance.
		/// </summary>
		[JsonIgnore] public const int PURCHASEORDERNUMBER_MAXLENGTH = 50;
		[Required]
		public System.String PurchaseOrderNumber { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> PurchaseOrderPayTermsId { get; set; }
		
		[Ignore] public Common.Models.Generated.PurchaseOrderPayTerms PurchaseOrderPayTerms { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> VendorId { get; set; }
		
		[Ignore] public Common.Models.Generated.Vendor Vendor { get; set; }
		
		/// <summary>
		/// Both company numbers are Nullable&lt;byte&gt;, so each holds null or 0 through 255.
		/// </summary>
		public System.Nullable<System.Byte> VistaPOCo { get; set; }
		
		public System.Nullable<System.Byte> VistaSMCo { get; set; }
		
		[JsonIgnore]
		public System.Nullable<System.Boolean> IgnorePostDelay { get; set; }
		
	}
}
