using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Code entry that can be matched to an external system through ExternalId and ExternalNumber.
	/// ExternalId is a string, with length limited by EXTERNALID_MAXLENGTH.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(LaborCode_JsonConverter))]
	public class LaborCode : Code
	{
		// Max Lengths
		//  (Length of ExternalId)
		[Newtonsoft.Json.JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		//  (Length of ExternalNumber)
		[Newtonsoft.Json.JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		// Columns
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// Audit columns inherited from Code and overridden for this table.
		/// </summary>
		public override System.DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override System.DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override System.DateTime? DeletedDateTime { get; set; }
		/// <summary>
		/// Soft delete flag; ActualTime and OrderLine rows may still point to a deleted code.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from ExternalId)
		[ForeignKey]
		public string ExternalId { get; set; }
		// (from ExternalNumber)
		public string ExternalNumber { get; set; }
		// (from JCCostTypeId)
		[ForeignKey]
		public int? JCCostTypeId { get; set; }
		// (from LastIntegratedDateTime)
		public DateTime? LastIntegratedDateTime { get; set; }
		// (from VistaSMCo)
		public byte? VistaSMCo { get; set; }
		// (from Id)
		// Relationships
		//  (LaborCode to ActualTime)
		//   Included as a Table
		[Ignore]
		public IEnumerable<ActualTime> ActualTime { get; set; }
		//  (LaborCode to AppointmentStatus)
		//   Included as a Table
		[Ignore]
		public IEnumerable<AppointmentStatus> AppointmentStatus { get; set; }
		//  (LaborCode to OrderLine)
		//   Included as a Table
		[Ignore]
		public IEnumerable<OrderLine> OrderLine { get; set; }
		//  (LaborCode to JCCostType)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public JCCostType JCCostType { get; set; }
		/// <summary>
		/// Empty constructor. JCCostTypeId is optional and may stay null.
		/// </summary>
		public LaborCode()
		{
		}
	}
}
