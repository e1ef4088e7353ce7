/*
 * Holds one inspection result, both as a local SQLite row and as a JSON object handled by
 * InspectionResult_JsonConverter. Results link to one another through ParentInspectionResultId and
 * MasterInspectionResultId, which are both columns of this same table. The matching objects and
 * the child collections are excluded by Ignore and are null when a row is loaded.
 * LinkedExecutionGuid and AttemptedOrderLineCheckDateTime are JsonIgnore but still stored, so they
 * remain on the local side.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	[JsonConverter(typeof(InspectionResult_JsonConverter))]
	public class InspectionResult : ModelEntity
	{
		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> AttachmentId { get; set; }
		
		[Ignore] public Common.Models.Generated.Attachment Attachment { get; set; }
		
		/// <summary>
		/// This is JsonIgnore but not SQLite Ignore, so the guid is stored locally and left out of
		/// Newtonsoft's default JSON contract. A new instance holds null.
		/// </summary>
		[JsonIgnore]
		public System.Nullable<System.Guid> LinkedExecutionGuid { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.InspectionQuestionResult> ChildInspectionQuestionResult { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.InspectionResult> ChildInspectionResult { get; set; }
		
		public System.Nullable<System.DateTime> CompletedDateTime { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> CompletedTechId { get; set; }
		
		[Ignore] public Common.Models.Generated.ServiceTech CompletedTech { get; set; }
		
		/// <summary>
		/// CreatedUser and LastUpdatedUser are Employee objects kept outside the table. Nothing in
		/// this class ties them to CreatedUserId or LastUpdatedUserId.
		/// </summary>
		[Ignore] public Common.Models.Generated.Employee CreatedUser { get; set; }
		
		/// <summary>
		/// InspectionId is the only Required key in this class. As a Nullable&lt;int&gt;, it is
		/// still null on a new instance.
		/// </summary>
		[Required][ForeignKey]
		public System.Nullable<System.Int32> InspectionId { get; set; }
		
		[Ignore] public Common.Models.Generated.Inspection Inspection { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.InspectionPageResult> InspectionPageResult { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> InspectionQuestionChoiceResultId { get; set; }
		
		[Ignore] public Common.Models.Generated.InspectionQuestionChoiceResult InspectionQuestionChoiceResult { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> InspectionQuestionResultId { get; set; }
		
		[Ignore] public Common.Models.Generated.InspectionQuestionResult InspectionQuestionResult { get; set; }
		
		[Ignore] public Common.Models.Generated.Employee LastUpdatedUser { get; set; }
		
		/// <summary>
		/// MainInspectionResult has no id column of its own. MasterInspectionResult and
		/// ParentInspectionResult, by contrast, are backed by MasterInspectionResultId and
		/// ParentInspectionResultId.
		/// </summary>
		[Ignore] public Common.Models.Generated.InspectionResult MainInspectionResult { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> MasterInspectionResultId { get; set; }
		
		[Ignore] public Common.Models.Generated.InspectionResult MasterInspectionResult { get; set; }
		
		[JsonIgnore]
		public System.Nullable<System.DateTime> AttemptedOrderLineCheckDateTime { get; set; }
		
		/// <summary>
		/// OrderLine and OrderLine1 are two separate OrderLine collections, and both are excluded
		/// from the table.
		/// </summary>
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.OrderLine> OrderLine { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.OrderLine> OrderLine1 { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> ParentInspectionResultId { get; set; }
		
		[Ignore] public Common.Models.Generated.InspectionResult ParentInspectionResult { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.InspectionResult> SubInspectionResult { get; set; }
		
		[JsonIgnore]
		public System.Nullable<System.Boolean> IgnorePostDelay { get; set; }
		
	}
}
