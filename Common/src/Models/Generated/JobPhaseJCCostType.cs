/*
 * Link row that joins a JobPhase to a JCCostType by their ids and carries an IsActive flag. Only
 * the JobPhase side has a navigation property, and it is marked Ignore, so sqlite-net stores just
 * the two foreign key ids.
 */
using SQLite;
using System;

namespace Common.Models.Generated
{
	[Newtonsoft.Json.JsonConverter(typeof(JobPhaseJCCostType_JsonConverter))]
	public class JobPhaseJCCostType : ModelEntity
	{
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		// (from IsActive)
		[Required]
		public bool? IsActive { get; set; }
		// (from JCCostTypeId)
		[Required]
		[ForeignKey]
		public int? JCCostTypeId { get; set; }
		// (from JobPhaseId)
		[Required]
		[ForeignKey]
		public int? JobPhaseId { get; set; }
		// (from Id)
		// Relationships
		//  (JobPhaseJCCostType to JobPhase)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public JobPhase JobPhase { get; set; }
		/// <summary>
		/// The constructor sets nothing, so JobPhase stays null until other code assigns it.
		/// </summary>
		public JobPhaseJCCostType()
		{
		}
	}
}
