using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Serialized through its own converter, so JSON field names and shapes are set there rather
	/// than by the properties below.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(InspectionSectionResult_JsonConverter))]
	public class InspectionSectionResult : ModelEntity
	{
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// Audit columns come from ModelEntity; they are overridden here so that this table's
		/// SQLite mapping picks them up.
		/// </summary>
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		/// <summary>
		/// Deletion is soft: the row stays, and IsDeleted together with DeletedDateTime marks it as
		/// removed.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from Added)
		[Required]
		public bool? Added { get; set; }
		// (from InspectionPageResultId)
		[Required]
		[ForeignKey]
		public int? InspectionPageResultId { get; set; }
		// (from Id)
		// Relationships
		//  (InspectionSectionResult to InspectionQuestionResult)
		//   Included as a Table
		[Ignore]
		public IEnumerable<InspectionQuestionResult> InspectionQuestionResult { get; set; }
		// (from InspectionSectionId)
		[Required]
		[ForeignKey]
		public int? InspectionSectionId { get; set; }
		//  (InspectionSectionResult to Employee)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Employee CreatedUser { get; set; }
		//  (InspectionSectionResult to InspectionPageResult)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public InspectionPageResult InspectionPageResult { get; set; }
		//  (InspectionSectionResult to InspectionSection)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public InspectionSection InspectionSection { get; set; }
		//  (InspectionSectionResult to Employee)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Employee LastUpdatedUser { get; set; }
		/// <summary>
		/// Parameterless constructor, needed by SQLite-net and the JSON converter to create rows
		/// before filling them in.
		/// </summary>
		public InspectionSectionResult()
		{
		}
	}
}
