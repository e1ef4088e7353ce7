using SQLite;
using System;

namespace Common.Models.Generated
{
	/// <summary>
	/// Join row between one Inventory and one Attachment. An item with several files has several
	/// rows here.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(InventoryAttachment_JsonConverter))]
	public class InventoryAttachment : ModelEntity
	{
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
		/// Rows are soft deleted. Unlinking an attachment sets this flag instead of removing the
		/// row.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from AttachmentId)
		[Required]
		[ForeignKey]
		public int? AttachmentId { get; set; }
		// (from InventoryId)
		[Required]
		[ForeignKey]
		public int? InventoryId { get; set; }
		// (from Id)
		// Relationships
		//  (InventoryAttachment to Attachment)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Attachment Attachment { get; set; }
		//  (InventoryAttachment to Inventory)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Inventory Inventory { get; set; }
		/// <summary>
		/// Empty constructor for SQLite-net materialisation and JSON deserialisation; both foreign
		/// keys start as null.
		/// </summary>
		public InventoryAttachment()
		{
		}
	}
}
