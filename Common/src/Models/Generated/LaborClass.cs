using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Code entry tied to a Craft through CraftId.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(LaborClass_JsonConverter))]
	public class LaborClass : Code
	{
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
		/// Soft delete flag; OrderLine and ServiceTech rows may still refer to a deleted class.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from CraftId)
		[Required]
		[ForeignKey]
		public int? CraftId { get; set; }
		// (from VistaPRCo)
		[Required]
		public byte? VistaPRCo { get; set; }
		// (from Id)
		// Relationships
		//  (LaborClass to OrderLine)
		//   Included as a Table
		[Ignore]
		public IEnumerable<OrderLine> OrderLine { get; set; }
		//  (LaborClass to ServiceTech)
		//   Included as a Table
		[Ignore]
		public IEnumerable<ServiceTech> ServiceTech { get; set; }
		//  (LaborClass to Craft)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public Craft Craft { get; set; }
		/// <summary>
		/// Empty constructor used by SQLite-net and the JSON converter.
		/// </summary>
		public LaborClass()
		{
		}
	}
}
