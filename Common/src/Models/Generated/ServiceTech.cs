/*
 * Describes a service technician row for the local SQLite store and JSON exchange: address and
 * contact strings, cost and rate figures as nullable doubles, schedule and billing flags, and
 * foreign keys to related records. Collections such as ActualTime and TechLocationHistory, and
 * single objects such as BackupTech, are excluded from the table by [Ignore] and left null by this
 * class. The only behavior is SetTechRegions, which fills the in-memory techRegions list from a
 * local database query; code reading that list sees no regions until the call has completed.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using SQLite;
    using Newtonsoft.Json;
    using Common.Extensions;
    using Common.Services;
    using System.Threading.Tasks;

    using Common.Database;
    
    /// <summary>
    /// ServiceTech
    /// </summary>
    [JsonConverter(typeof(ServiceTech_JsonConverter))]
    public class ServiceTech : ModelEntity
	{
		#region METADATA CONSTANTS
		/// <summary>
		/// Resolves at compile time to the class name "ServiceTech", so renaming the class changes
		/// it; unlike the limits below, it carries no [JsonIgnore].
		/// </summary>
		public const string TABLE_NAME = nameof(ServiceTech);

		[JsonIgnore()]
		public const int ADDRESS1_MAXLENGTH = 200;

		[JsonIgnore()]
		public const int ADDRESS2_MAXLENGTH = 100;

		[JsonIgnore()]
		public const int ADDRESS3_MAXLENGTH = 100;

		[JsonIgnore()]
		public const int BILLINGBASIS_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int CITY_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int COUNTRY_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int EMAILADDRESS_MAXLENGTH = 150;

		[JsonIgnore()]
		public const int EXTERNALID_MAXLENGTH = 100;

		[JsonIgnore()]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int NOTES_MAXLENGTH = -1;

		[JsonIgnore()]
		public const int POSTALCODE_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int REGION_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int SERVICETECHNAME_MAXLENGTH = 1000;

		[JsonIgnore()]
		public const int SERVICETECHNUMBER_MAXLENGTH = 250;

		[JsonIgnore()]
		public const int SUBREGION_MAXLENGTH = 50;

		[JsonIgnore()]
		public const int TECHTRACKERDISPLAYNAME_MAXLENGTH = 150;

		[JsonIgnore()]
		public const int TELEPHONENUMBER_MAXLENGTH = 30;
		#endregion

		#region Linked Properties

		/// <summary>
		/// Starts as an empty list rather than null so that SetTechRegions can test Count directly;
		/// [Ignore] and [JsonIgnore] keep it out of both the table and JSON.
		/// </summary>
		[JsonIgnore]
		[Ignore]
		public List<EmployeeRegion> techRegions { get; set; } = new List<EmployeeRegion>();

		/// <summary>
		/// Appends region rows to techRegions asynchronously; callers must await it before reading
		/// the list.
		/// </summary>
		public async System.Threading.Tasks.Task SetTechRegions(int? userId)
		{
			// Returns without querying when userId is null or the list already has entries.
			// Repeated calls therefore reach the database only until one returns rows; if the
			// query returns nothing, the next call queries again.
			if (!userId.HasValue || techRegions.Count > 0)
				return;

			// userId gates the call but is not part of the SQL. The query selects only RegionId
			// from non-deleted EmployeeRegion rows, so the other EmployeeRegion properties keep
			// their default values.
			var techRegionResult = await DM.CDB.QueryAsync<EmployeeRegion>("SELECT RegionId FROM EmployeeRegion WHERE IsDeleted = 0 ");

			// Adds to the list rather than replacing it; for sequential calls, the Count check
			// above prevents a second set from being appended.
			techRegions.AddRange(techRegionResult);
		}
		#endregion

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<ActualTime> ActualTime { get; set; }

		public string Address1 { get; set; }

		public string Address2 { get; set; }

		public string Address3 { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<AppointmentTravelLog> AppointmentTravelLog { get; set; }

		[ForeignKey]
		public int? BackupTechId { get; set; }

		public string BillingBasis { get; set; }

		[Required]
		public bool? ChargeMileage { get; set; }

		public string City { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<Contract> Contract { get; set; }

		public string Country { get; set; }

		[ForeignKey]
		public int? CraftId { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<DeviceSession> DeviceSession { get; set; }

		[ForeignKey]
		public int? DivisionId { get; set; }

		public string EmailAddress { get; set; }

		[ForeignKey]
		public int? EmployeeId { get; set; }

		public DateTime? EndTime { get; set; }

		/// <summary>
		/// Marked [ForeignKey] but typed string, unlike the integer keys, and limited by
		/// EXTERNALID_MAXLENGTH to 100 characters.
		/// </summary>
		[ForeignKey]
		public string ExternalId { get; set; }

		public string ExternalNumber { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<InspectionQuestionChoiceResult> InspectionQuestionChoiceResult { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<InspectionResult> InspectionResult { get; set; }
		/// <summary>
		/// A second collection of the same InspectionResult type, distinguished from the first only
		/// by its name.
		/// </summary>
		[Ignore]
		public System.Collections.Generic.IEnumerable<InspectionResult> InspectionResult1 { get; set; }

		public bool? IsActive { get; set; }

		[ForeignKey]
		public int? LaborClassId { get; set; }

		public DateTime? LastIntegratedDateTime { get; set; }

		/// <summary>
		/// [Required] on this and the other rates, costs and flags sits on nullable types, so the
		/// properties can still hold null; only code reading the attribute enforces a value.
		/// </summary>
		[Required]
		public double? Load { get; set; }

		[Required]
		public double? MileageCost { get; set; }

		[Required]
		public double? MinimumRate { get; set; }

		public string Notes { get; set; }

		[Required]
		public bool? OnStaff { get; set; }

		[Required]
		public double? OvertimeCost { get; set; }

		[Required]
		public double? OvertimeFactor { get; set; }

		[Required]
		public double? OvertimeRate { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<PartCausingFailure> PartCausingFailure { get; set; }

		[Required]
		public bool? PayCommission { get; set; }

		[ForeignKey]
		public int? PictureId { get; set; }

		[Required]
		public bool? PORequired { get; set; }

		public string PostalCode { get; set; }

		public string Region { get; set; }

		[ForeignKey]
		public int? RegionId { get; set; }

		[Required]
		[ForeignKey]
		public int? SACId { get; set; }

		[Required]
		public bool? Schedule { get; set; }

		[Required]
		public string ServiceTechName { get; set; }

		[Required]
		public string ServiceTechNumber { get; set; }

		[Required]
		[ForeignKey]
		public int? SourceWarehouseId { get; set; }

		[Required]
		public double? SpecialCost { get; set; }

		[Required]
		public double? SpecialFactor { get; set; }

		[Required]
		public double? SpecialRate { get; set; }

		[Required]
		public double? StandardCost { get; set; }

		[Required]
		public double? StandardRate { get; set; }

		public DateTime? StartTime { get; set; }

		public string SubRegion { get; set; }

		public DateTime? SyncEndDateTime { get; set; }

		public DateTime? SyncStartDateTime { get; set; }

		[Required]
		public bool? Taxable { get; set; }
		[Ignore]
		public System.Collections.Generic.IEnumerable<TechLocationHistory> TechLocationHistory { get; set; }

		public string TechTrackerDisplayName { get; set; }

		[ForeignKey]
		public int? TechTypeId { get; set; }

		public string TelephoneNumber { get; set; }

		[ForeignKey]
		public int? TimeZoneId { get; set; }

		[ForeignKey]
		public int? VanId { get; set; }

		[ForeignKey]
		public int? VendorId { get; set; }

		public int? VistaPRCo { get; set; }

		public byte? VistaSMCo { get; set; }
		/// <summary>
		/// Navigation objects excluded from the table. BackupTech is itself a ServiceTech, and
		/// SourceWarehouse and Van are both Warehouse, so those pairs are told apart only by their
		/// names.
		/// </summary>
		[Ignore]
		public Attachment Attachment { get; set; }
		[Ignore]
		public ServiceTech BackupTech { get; set; }
		[Ignore]
		public Craft Craft { get; set; }
		[Ignore]
		public Division DefaultDivision { get; set; }
		[Ignore]
		public Region DefaultRegion { get; set; }
		[Ignore]
        public Employee Employee { get; set; }
		[Ignore]
		public LaborClass LaborClass { get; set; }
		[Ignore]
		public Warehouse SourceWarehouse { get; set; }
		[Ignore]
		public TechLocation TechLocation { get; set; }
		[Ignore]
		public Warehouse Van { get; set; }
		[Ignore]
		public Vendor Vendor { get; set; }
	}
}
