/*
 * Holds one note on an order, both as a row of a local SQLite table and as JSON handled by
 * OrderNote_JsonConverter. Scalar columns carry the ids of the related attachment, note type and
 * order, while the matching object properties are skipped by SQLite and stay null until assigned.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(OrderNote_JsonConverter))]
	public partial class OrderNote : ModelEntity, AttachmentEntity
	{
		[JsonIgnore]
		public const int CONTENTS_MAXLENGTH = -1;
		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		/// <summary>
		/// Named per Newtonsoft's ShouldSerialize convention; returning false asks contract-based
		/// serialization to leave CreatedUserId out.
		/// </summary>
		public Boolean ShouldSerializeCreatedUserId()
		{
			return false;
		}
		/// <summary>
		/// Marked JsonIgnore but not SQLite Ignore, so this flag is still mapped as a table column
		/// while being flagged to stay out of JSON.
		/// </summary>
		[JsonIgnore]
		public bool? IgnorePostDelay { get; set; }

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		[ForeignKey]
		public int? AttachmentId { get; set; }
		[Required]
		public string Contents { get; set; }
		[ForeignKey]
		public string ExternalId { get; set; }
		public string ExternalNumber { get; set; }
		public DateTime? LastIntegratedDateTime { get; set; }
		public DateTime? MobileCreatedDateTime { get; set; }
		public DateTime? MobileLastUpdatedDateTime { get; set; }
		[Required]
		[ForeignKey]
		public int? NoteTypeId { get; set; }
		[Required]
		[ForeignKey]
		public int? OrderId { get; set; }
		public byte? VistaSMCo { get; set; }
		[Ignore]
		public Attachment Attachment { get; set; }
		[Ignore]
		public Employee CreatedUser { get; set; }
		[Ignore]
		public NoteType NoteType { get; set; }
		[Ignore]
		public Order Order { get; set; }
		public OrderNote() : base()
		{
		}

	}
}
