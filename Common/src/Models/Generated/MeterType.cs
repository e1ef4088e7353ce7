using SQLite;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
	/// <summary>
	/// Code entry whose DefaultUnitOfMeasureId is marked [Required] even though it is nullable.
	/// </summary>
	[Newtonsoft.Json.JsonConverter(typeof(MeterType_JsonConverter))]
	public class MeterType : Code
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
		/// Soft delete flag for meter types.
		/// </summary>
		public override bool IsDeleted { get; set; }
		// (from DefaultUnitOfMeasureId)
		[Required]
		[ForeignKey]
		public int? DefaultUnitOfMeasureId { get; set; }
		// (from Location)
		public bool? Location { get; set; }
		// (from Id)
		// Relationships
		//  (MeterType to DefaultEquipmentMeter)
		//   Included as a Table
		[Ignore]
		public IEnumerable<DefaultEquipmentMeter> DefaultEquipmentMeter { get; set; }
		//  (MeterType to UnitOfMeasure)
		//   Included as a Ignored Navigation Property
		[Ignore]
		public UnitOfMeasure DefaultUnitOfMeasure { get; set; }
		/// <summary>
		/// Empty constructor used by SQLite-net and the JSON converter.
		/// </summary>
		public MeterType()
		{
		}
	}
}
