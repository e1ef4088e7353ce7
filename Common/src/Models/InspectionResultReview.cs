/*
 * One review line of an inspection result, holding a question or label, its answer, a comment and
 * a Depth, together with the overridden ModelEntity audit fields.
 */
using System;

namespace Common.Models
{
    public class InspectionResultReview : ModelEntity
	{
		public string QuestionOrLabel { get; set; }
		public string Answer { get; set; }
		public string Comment { get; set; }
		/// <summary>
		/// Depth is a plain int, and no range is enforced here.
		/// </summary>
		public int Depth { get; set; }

		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
	}
}
