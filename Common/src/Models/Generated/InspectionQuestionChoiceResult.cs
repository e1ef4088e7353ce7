/*
 * Stores whether one inspection question choice was selected. It is tied to its question result
 * and, optionally, to the tech and the time that completed it. JSON runs through
 * InspectionQuestionChoiceResult_JsonConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(InspectionQuestionChoiceResult_JsonConverter))]
	public partial class InspectionQuestionChoiceResult : ModelEntity
	{
		/// <summary>
		/// Neither stored nor serialized; it is false on each new instance until code sets it.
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

		public DateTime? CompletedDateTime { get; set; }

		[ForeignKey]
		public int? CompletedTechId { get; set; }

		[Required, ForeignKey]
		public int? InspectionQuestionChoiceId { get; set; }

		[ForeignKey]
		public int? InspectionQuestionResultId { get; set; }

		[Ignore]
		public IEnumerable<InspectionResult> InspectionResult { get; set; }

		/// <summary>
		/// Only null fails [Required]; false passes, so an unselected choice is still valid.
		/// </summary>
		[Required]
		public bool? Selected { get; set; }

		[Ignore]
		public ServiceTech CompletedTech { get; set; }
		[Ignore]
		public InspectionQuestionChoice InspectionQuestionChoice { get; set; }
		[Ignore]
		public InspectionQuestionResult InspectionQuestionResult { get; set; }
		/// <summary>
		/// Unlike CompletedTech, which pairs with CompletedTechId, this ServiceTech has no id
		/// property of its own in this class.
		/// </summary>
		[Ignore]
		public ServiceTech ServiceTech { get; set; }
	}
}
