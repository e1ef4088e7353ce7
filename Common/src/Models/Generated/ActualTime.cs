/*
 * Maps one ActualTime row for SQLite-net, where plain public properties become columns, [Ignore]
 * properties hold related objects loaded elsewhere, and [JsonIgnore] members stay out of JSON.
 * Serialization goes through ActualTime_JsonConverter, named on the class. Foreign-key ids are
 * nullable ints, so a missing value stays null and [Required] can flag it instead of passing as 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(ActualTime_JsonConverter))]
	public partial class ActualTime : ModelEntity
	{
		/// <summary>
		/// nameof gives "ActualTime" and "ActualOrderLineId", so these strings follow any rename of
		/// the class or property.
		/// </summary>
		public const string TABLE_NAME = nameof(ActualTime);
		public const string COLUMN_ACTUAL_ORDER_LINE_ID = nameof(ActualOrderLineId);

		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;

		/// <summary>
		/// The three rates, MobileId, PostedDateTime and IgnorePostDelay lack [Ignore], so they are
		/// still stored as SQLite columns; only JSON leaves them out.
		/// </summary>
		[JsonIgnore]
		public double StandardRate { get; set; }
		[JsonIgnore]
		public double OvertimeRate { get; set; }
		[JsonIgnore]
		public double SpecialRate { get; set; }
		[JsonIgnore]
		public Guid MobileId { get; set; }
		[JsonIgnore]
		public DateTime? PostedDateTime { get; set; }
		[JsonIgnore]
		public bool? IgnorePostDelay { get; set; }

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		[Required, ForeignKey]
		public int? ActualOrderLineId { get; set; }

		public DateTime? EndDateTime { get; set; }

		public int? EndDistance { get; set; }

		public double? EndLatitude { get; set; }

		public double? EndLongitude { get; set; }

		[ForeignKey]
		public string ExternalId { get; set; }

		public string ExternalNumber { get; set; }

		[ForeignKey]
		public int? LaborCodeId { get; set; }

		[Required, ForeignKey]
		public int? LaborTypeId { get; set; }

		public DateTime? LastIntegratedDateTime { get; set; }

		public string Notes { get; set; }

		public double? RepairTime { get; set; }

		[Required, ForeignKey]
		public int? ServiceTechId { get; set; }

		[ForeignKey]
		public int? ServiceTechOrderLineId { get; set; }

		public DateTime? StartDateTime { get; set; }

		public int? StartDistance { get; set; }

		public double? StartLatitude { get; set; }

		public double? StartLongitude { get; set; }

		[Required]
		public double? TotalHours { get; set; }

		[Ignore]
		public LaborCode LaborCode { get; set; }
		[Ignore]
		public LaborType LaborType { get; set; }
		/// <summary>
		/// OrderLine and ServiceTechOrderLine share the OrderLine type; by name they pair with
		/// ActualOrderLineId and ServiceTechOrderLineId.
		/// </summary>
		[Ignore]
		public OrderLine OrderLine { get; set; }
		[Ignore]
		public ServiceTech ServiceTech { get; set; }
		[Ignore]
		public OrderLine ServiceTechOrderLine { get; set; }

		/// <summary>
		/// Exists only in memory: it is neither stored nor serialized, and it is true on every new
		/// instance until code sets it.
		/// </summary>
		[JsonIgnore, Ignore]
		public bool CanDelete { get; set; } = true;
	}
}
