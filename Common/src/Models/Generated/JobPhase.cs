using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Phase rows belong to a Customer through CustomerId. Allowed cost types are linked through
	/// JobPhaseJCCostType.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(JobPhase_JsonConverter))]
	public class JobPhase : ModelEntity
	{
		// Max Lengths
		//  (Length of Description)
		[Newtonsoft.Json.JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 100;
		//  (Length of PhaseNumber)
		[Newtonsoft.Json.JsonIgnore]
		public const int PHASENUMBER_MAXLENGTH = 100;
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// Audit columns inherited from ModelEntity and overridden for this table.
		/// </summary>
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		/// <summary>
		/// Soft delete flag. IsActive is a separate column, so a phase can be inactive without
		/// being deleted.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from CustomerId)
		[Required]
		[ForeignKey]
		public int? CustomerId { get; set; }
		// (from Description)
		public string Description { get; set; }
		// (from IsActive)
		[Required]
		public bool? IsActive { get; set; }
		// (from PhaseNumber)
		[Required]
		public string PhaseNumber { get; set; }
		// (from VistaPhaseGroup)
		public byte? VistaPhaseGroup { get; set; }
		// (from Id)
		// Relationships
		//  (JobPhase to JobPhaseJCCostType)
		//   Included as a Table
		[Ignore]
		public IEnumerable<JobPhaseJCCostType> JobPhaseJCCostType { get; set; }
		//  (JobPhase to OrderSegment)
		//   Included as a Table
		[Ignore]
		public IEnumerable<OrderSegment> OrderSegment { get; set; }
		//  (JobPhase to Customer)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Customer Customer { get; set; }
		/// <summary>
		/// Empty constructor used by SQLite-net and the JSON converter.
		/// </summary>
		public JobPhase()
		{
		}
	}
}
