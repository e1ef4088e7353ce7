/*
 * Links one customer contact to one attachment through two required foreign keys, stored by
 * SQLite-net and serialized by its own converter. The Attachment and CustomerContact objects are
 * ignored by storage and stay null until assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(CustomerContactAttachment_JsonConverter))]
	public class CustomerContactAttachment : ModelEntity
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
		/// A null key fails [Required] validation, and assigning the navigation object below does
		/// not fill it.
		/// </summary>
		[Required]
		[ForeignKey]
		public Int32? AttachmentId { get; set; }
		[Required]
		[ForeignKey]
		public Int32? CustomerContactId { get; set; }
		[Ignore]
		public Attachment Attachment { get; set; }
		[Ignore]
		public CustomerContact CustomerContact { get; set; }
	}
}
