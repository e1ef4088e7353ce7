/*
 * Maps a labor type code row with a billable flag and a ratio. It also holds the ActualTime
 * entries that point at it through ActualTime.LaborTypeId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(LaborType_JsonConverter))]
	public partial class LaborType : Code
	{
		/// <summary>
		/// Fixed names for three kinds of time, kept as constants so every comparison uses one
		/// spelling.
		/// </summary>
		public const string RegularTime = "RegularTime";
		public const string Overtime = "Overtime";
		public const string SpecialTime = "SpecialTime";

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		[Ignore]
		public IEnumerable<ActualTime> ActualTime { get; set; }

		[Required]
		public bool? Billable { get; set; }

		[Required]
		public double? Ratio { get; set; }
	}
}
