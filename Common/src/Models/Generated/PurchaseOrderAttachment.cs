/*
 * Joins one PurchaseOrder to one Attachment through two Required key columns and implements
 * AttachmentEntity. The related objects are held outside the table.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Linq.Expressions;

	[JsonConverter(typeof(PurchaseOrderAttachment_JsonConverter))]
	public class PurchaseOrderAttachment : ModelEntity, AttachmentEntity
	{
		/// <summary>
		/// This follows Newtonsoft's ShouldSerialize naming pattern. Returning false makes the
		/// default contract omit CreatedUserId whenever an instance is written to JSON. Reading
		/// JSON and the SQLite column are not affected.
		/// </summary>
		public bool ShouldSerializeCreatedUserId()
        {
			return false;
        }

		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		[Required][ForeignKey]
		public System.Nullable<System.Int32> AttachmentId { get; set; }
		
		[Ignore] public Common.Models.Generated.Attachment Attachment { get; set; }
		
		[Required][ForeignKey]
		public System.Nullable<System.Int32> PurchaseOrderId { get; set; }
		
		[Ignore] public Common.Models.Generated.PurchaseOrder PurchaseOrder { get; set; }
		
	}
}
