/*
 * Holds one answer to an inspection question: its text value, comment, optional attachment and the
 * section result it belongs to. [Ignore] properties carry the related question, results, choices,
 * attachment and users without becoming columns. JSON runs through
 * InspectionQuestionResult_JsonConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(InspectionQuestionResult_JsonConverter))]
	public partial class InspectionQuestionResult : ModelEntity, AttachmentEntity
	{
		[JsonIgnore]
		public const int COMMENT_MAXLENGTH = -1;
		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		/// <summary>
		/// In memory only, like the same flag on InspectionQuestionChoiceResult: it is not stored,
		/// not serialized, and false by default.
		/// </summary>
		[JsonIgnore, Ignore]
		public bool IsPreview { get; set; } = false;

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		[Required]
		public bool? Added { get; set; }

		/// <summary>
		/// Optional here, unlike the required AttachmentId on EquipmentAttachment, so an answer may
		/// have no attachment.
		/// </summary>
		[ForeignKey]
		public int? AttachmentId { get; set; }

		[Ignore]
		public IEnumerable<InspectionResult> ChildInspectionResult { get; set; }

		public string Comment { get; set; }

		[Ignore]
		public IEnumerable<InspectionQuestionChoiceResult> InspectionQuestionChoiceResult { get; set; }

		[Required, ForeignKey]
		public int? InspectionQuestionId { get; set; }

		[ForeignKey]
		public int? InspectionResultId { get; set; }

		[Required, ForeignKey]
		public int? InspectionSectionResultId { get; set; }

		public string Value { get; set; }

		[Ignore]
		public Attachment Attachment { get; set; }
		/// <summary>
		/// CreatedUser and LastUpdatedUser are Employee objects; by name they pair with the base
		/// CreatedUserId and LastUpdatedUserId.
		/// </summary>
		[Ignore]
		public Employee CreatedUser { get; set; }
		[Ignore]
		public InspectionQuestion InspectionQuestion { get; set; }
		[Ignore]
		public InspectionResult InspectionResult { get; set; }
		[Ignore]
		public InspectionSectionResult InspectionSectionResult { get; set; }
		[Ignore]
		public Employee LastUpdatedUser { get; set; }
	}
}
