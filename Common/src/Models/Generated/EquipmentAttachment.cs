/*
 * Links one Attachment to one Equipment row by their ids. Both ids are required, and the related
 * objects are kept out of the table.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EquipmentAttachment_JsonConverter))]
	public partial class EquipmentAttachment : ModelEntity, AttachmentEntity
	{
		/// <summary>
		/// Json.NET looks for ShouldSerialize&lt;Property&gt; methods by name; returning false
		/// leaves CreatedUserId out of its default output.
		/// </summary>
		public bool ShouldSerializeCreatedUserId()
		{
			return false;
		}

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		[Required, ForeignKey]
		public int? AttachmentId { get; set; }

		[Required, ForeignKey]
		public int? EquipmentId { get; set; }

		[Ignore]
		public Attachment Attachment { get; set; }
		[Ignore]
		public Equipment Equipment { get; set; }
	}
}
