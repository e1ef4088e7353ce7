/*
 * A warranty definition with a required number and required labor and parts periods, stored as a
 * SQLite row with the ModelEntity audit columns and serialized through the named converter.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(Warranty_JsonConverter))]
	public partial class Warranty : ModelEntity
	{
		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 250;
		
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		
		[JsonIgnore]
		public const int WARRANTYNUMBER_MAXLENGTH = 50;

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// LaborPeriod and PartsPeriod are nullable ints marked required. They start out null, and
		/// the class does not limit their range or sign.
		/// </summary>
		[Required]
		public int? LaborPeriod { get; set; }

		public string Notes { get; set; }

		[Required]
		public int? PartsPeriod { get; set; }

		[Required]
		public string WarrantyNumber { get; set; }

	}
}
