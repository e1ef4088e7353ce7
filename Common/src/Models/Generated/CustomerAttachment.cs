/*
 * Links one customer to one attachment through two required foreign keys, and is stored by
 * SQLite-net and serialized by its own Newtonsoft converter. The Attachment and Customer objects
 * are not stored, stay null until assigned, and are not kept in step with AttachmentId or
 * CustomerId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(CustomerAttachment_JsonConverter))]
	public class CustomerAttachment : ModelEntity
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		/// <summary>
		/// Both keys are Int32? under [Required], so a row with either key unset fails validation
		/// instead of silently holding 0.
		/// </summary>
		[Required]
		[ForeignKey]
		public Int32? AttachmentId { get; set; }
		[Required]
		[ForeignKey]
		public Int32? CustomerId { get; set; }
		[Ignore]
		public Attachment Attachment { get; set; }
		[Ignore]
		public Customer Customer { get; set; }
	}
}
