/*
 * Declares record classes for sites and site links, cost types, tasks, tax codes, technician
 * location history, payment terms and several lookup codes. Every class names its own Json
 * converter type, overrides the inherited Id and audit properties, and puts sqlite-net's
 * PrimaryKey attribute on Id. Scalar values and foreign-key ids are plain auto-properties that map
 * to table columns. Collections and single related objects are marked SQLite.Ignore, so sqlite-net
 * never stores or loads them. No code here keeps an id in step with its related object, so callers
 * must set and read each of the two on its own.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
    /// <summary>
    /// Model representing Site
    /// </summary>
    [JsonConverter(typeof(Site_JsonConverter))]
    public class Site : ModelEntity
    {
        /// <summary>
        /// nameof produces the plain string "Site", so the constant follows a rename of the class
        /// at compile time. Task and UnitOfMeasure spell the same kind of constant TABLE_NAME, so
        /// callers must use the spelling that each class declares.
        /// </summary>
        public const string TableName = nameof(Site);
        /// <summary>
        /// Both field-name constants come from nameof, so they hold "ShipToId" and
        /// "OwningCustomerId". Renaming either property changes the string with it, and no literal
        /// needs editing.
        /// </summary>
        public const string ShipToIdField = nameof(ShipToId);
        public const string OwningCustomerIdField = nameof(OwningCustomerId);

        /// <summary>
        /// The PrimaryKey attribute sits on the override, so this class's table is keyed by Id.
        /// There is no AutoIncrement attribute, so the Id assigned before insert is the key that
        /// gets stored. Two rows both left at the default 0 would share one key.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        /// <summary>
        /// The audit overrides are plain auto-properties. Nothing in this class stamps times or
        /// user ids, so each value is whatever the caller last assigned.
        /// </summary>
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        /// <summary>
        /// DeletedDateTime and IsDeleted are separate columns with no link between them. Setting
        /// IsDeleted to true leaves DeletedDateTime null, and the reverse also holds, so code that
        /// marks a deletion must set both.
        /// </summary>
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// Length constants are const, so they are static compile-time values and never per-row
        /// state. The setters check none of them, so a longer string is accepted in memory.
        /// </summary>
        [JsonIgnore()] public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore()] public const int EXTERNALNUMBER_MAXLENGTH = 250;
        [JsonIgnore()] public const int EXTERNALPAYMENTNUMBER_MAXLENGTH = 250;
        /// <summary>
        /// NOTES_MAXLENGTH is -1, while the other limits are positive. A check written as s.Length
        /// &lt;= NOTES_MAXLENGTH would reject every string, even an empty one, so code that reads
        /// these constants must treat this value separately.
        /// </summary>
        [JsonIgnore()] public const int NOTES_MAXLENGTH = -1;
        [JsonIgnore()] public const int SERVICEPROVIDER_MAXLENGTH = 50;
        [JsonIgnore()] public const int SITENAME_MAXLENGTH = 250;
        [JsonIgnore()] public const int SITENUMBER_MAXLENGTH = 250;
        /// <summary>
        /// Required sits on nullable types, so an unset flag is null in memory, not false. The
        /// property itself accepts null at any time, and readers must handle HasValue being false.
        /// </summary>
        [Required()] public bool? AllowAutoSchedule { get; set; }
        [Required()] public bool? AllowSitePurge { get; set; }
        /// <summary>
        /// BillingCycle and Confidence are optional ints with no range kept here. Null is distinct
        /// from 0.
        /// </summary>
        public int? BillingCycle { get; set; }
        [Required()] public bool? ChargeCrossShips { get; set; }
        public int? Confidence { get; set; }
        /// <summary>
        /// SQLite.Ignore keeps these collections out of the column mapping. A row read through
        /// sqlite-net leaves them null until code assigns them.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<Contract> Contract { get; set; }
        [Required()] public bool? CreditHoldOverride { get; set; }
        [SQLite.Ignore()] public IEnumerable<Customer> DefaultOnCustomer { get; set; }
        [SQLite.Ignore()] public IEnumerable<Equipment> Equipment { get; set; }
        /// <summary>
        /// ExternalId is a string key limited to 100 characters by EXTERNALID_MAXLENGTH in name
        /// only. ExternalNumber and ExternalPaymentNumber share the limit of 250, which is also not
        /// enforced by the setters.
        /// </summary>
        [ForeignKey()] public string ExternalId { get; set; }
        public string ExternalNumber { get; set; }
        public string ExternalPaymentNumber { get; set; }
        public DateTime? GeocodedDateTime { get; set; }
        [Required()] public bool? GeolocationConfirmed { get; set; }
        /// <summary>
        /// GeolocationSourceId pairs with the GeolocationSource navigation property. Assigning one
        /// does not change the other.
        /// </summary>
        [ForeignKey()] public int? GeolocationSourceId { get; set; }
        [Required()] public bool? IsActive { get; set; }
        [Required()] public bool? IsJobSite { get; set; }
        public DateTime? LastIntegratedDateTime { get; set; }
        public DateTime? LastScheduledServiceDateTime { get; set; }
        /// <summary>
        /// Latitude and Longitude are required double? values. Null means unset, while 0.0 is a
        /// real coordinate, so callers should test HasValue instead of comparing with zero.
        /// </summary>
        [Required()] public double? Latitude { get; set; }
        [Required()] public double? Longitude { get; set; }
        /// <summary>
        /// Mileage and TravelTime (below) are required doubles. Their units are not fixed by this
        /// class.
        /// </summary>
        [Required()] public double? Mileage { get; set; }
        [Required()] public int? MonthsToFirstService { get; set; }
        public string Notes { get; set; }
        [Required()] public bool? OnHold { get; set; }
        [SQLite.Ignore()] public IEnumerable<Order> Order { get; set; }
        /// <summary>
        /// OwningCustomerId and SoldThruCustomerId both refer to Customer rows. The OwningCustomer
        /// and SoldThruCustomer navigation properties hold the matching objects, and these are set
        /// apart from the ids.
        /// </summary>
        [Required()] [ForeignKey()] public int? OwningCustomerId { get; set; }
        public int? PhoneIncrement { get; set; }
        /// <summary>
        /// PreferredTechId pairs with the PreferredTech navigation property, whose type is
        /// ServiceTech. The id name does not follow the type name.
        /// </summary>
        [ForeignKey()] public int? PreferredTechId { get; set; }
        [ForeignKey()] public int? SACId { get; set; }
        [ForeignKey()] public int? ServiceCycleId { get; set; }
        public string ServiceProvider { get; set; }
        [ForeignKey()] public int? ServiceTypeId { get; set; }
        /// <summary>
        /// ShipToId is the property that ShipToIdField names. It is both required and a foreign
        /// key, and the ShipTo navigation property holds the matching object.
        /// </summary>
        [Required()] [ForeignKey()] public int? ShipToId { get; set; }
        [SQLite.Ignore()] public IEnumerable<SiteAttachment> SiteAttachment { get; set; }
        [SQLite.Ignore()] public IEnumerable<SiteDetails> SiteDetails { get; set; }
        /// <summary>
        /// SiteName is required and bounded by SITENAME_MAXLENGTH (250). SiteNumber shares the
        /// limit of 250 but is optional.
        /// </summary>
        [Required()] public string SiteName { get; set; }
        public string SiteNumber { get; set; }
        /// <summary>
        /// SiteStartDate is a required DateTime?. Null here means unset, not DateTime.MinValue.
        /// </summary>
        [Required()] public DateTime? SiteStartDate { get; set; }
        [ForeignKey()] public int? SoldThruCustomerId { get; set; }
        [Required()] public bool? TaxLabor { get; set; }
        [Required()] public bool? TaxParts { get; set; }
        [Required()] public bool? TelephoneSupport { get; set; }
        /// <summary>
        /// TermsId is required and pairs with the Terms navigation property, which holds a Terms
        /// code row.
        /// </summary>
        [Required()] [ForeignKey()] public int? TermsId { get; set; }
        [Required()] public double? TravelTime { get; set; }
        /// <summary>
        /// The byte? columns hold 0 to 255 or null. An int above 255 needs a cast, and in an
        /// unchecked context that cast wraps, so 256 becomes 0.
        /// </summary>
        public byte? VistaJCCo { get; set; }
        public byte? VistaSMCo { get; set; }

        #region Navigation Property Fields

        /// <summary>
        /// Navigation property field for <see cref="ServiceTech"/>
        /// </summary>
        [SQLite.Ignore()]
        public ServiceTech PreferredTech { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Terms"/>
        /// </summary>
        [SQLite.Ignore()]
        public Terms Terms { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Customer"/>
        /// </summary>
        [SQLite.Ignore()]
        public Customer OwningCustomer { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="ShipTo"/>
        /// </summary>
        [SQLite.Ignore()]
        public ShipTo ShipTo { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="GeolocationSource"/>
        /// </summary>
        [SQLite.Ignore()]
        public GeolocationSource GeolocationSource { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Customer"/>
        /// </summary>
        [SQLite.Ignore()]
        public Customer SoldThruCustomer { get; set; }

        #endregion

    }

    /// <summary>
    /// Model representing SiteAttachment
    /// </summary>
    [JsonConverter(typeof(SiteAttachment_JsonConverter))]
    public class SiteAttachment : ModelEntity
    {
        /// <summary>
        /// SiteAttachment joins one Site to one Attachment and keys its own row by Id like the
        /// other classes.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// Both ids are required here, while SiteDetails makes AttachmentId optional. The
        /// Attachment and Site navigation properties hold the objects but are not filled in from
        /// these ids.
        /// </summary>
        [Required()] [ForeignKey()] public int? AttachmentId { get; set; }
        [Required()] [ForeignKey()] public int? SiteId { get; set; }

        #region Navigation Property Fields

        /// <summary>
        /// Navigation property field for <see cref="Attachment"/>
        /// </summary>
        [SQLite.Ignore()]
        public Attachment Attachment { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Site"/>
        /// </summary>
        [SQLite.Ignore()]
        public Site Site { get; set; }

        #endregion

    }

    /// <summary>
    /// Model representing SiteDetails
    /// </summary>
    [JsonConverter(typeof(SiteDetails_JsonConverter))]
    public class SiteDetails : ModelEntity
    {
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// AttachmentId is optional, so a details row can exist with no attachment. SiteId and
        /// DetailsId are required and pair with the Site and Details navigation properties.
        /// </summary>
        [ForeignKey()] public int? AttachmentId { get; set; }
        [Required()] [ForeignKey()] public int? SiteId { get; set; }
        /// <summary>
        /// COMMENTS_MAXLENGTH uses -1 like the Notes limits, so it needs the same separate handling
        /// as a length bound.
        /// </summary>
        [JsonIgnore()] public const int COMMENTS_MAXLENGTH = -1;
        [Required()] [ForeignKey()] public int? DetailsId { get; set; }
        public string Comments { get; set; }

        #region Navigation Property Fields

        /// <summary>
        /// Navigation property field for <see cref="Details"/>
        /// </summary>
        [SQLite.Ignore()]
        public Details Details { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Site"/>
        /// </summary>
        [SQLite.Ignore()]
        public Site Site { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Attachment"/>
        /// </summary>
        [SQLite.Ignore()]
        public Attachment Attachment { get; set; }

        #endregion

    }

    /// <summary>
    /// Model representing SMCostType
    /// </summary>
    [JsonConverter(typeof(SMCostType_JsonConverter))]
    public class SMCostType : Code
    {
        /// <summary>
        /// SMCostType derives from Code rather than ModelEntity, yet it repeats the same audit
        /// overrides and the primary-key attribute.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// With CATEGORY_MAXLENGTH at 1, "A" fits the bound and "AB" does not. The Category setter
        /// itself accepts any length, including null, even though Category is marked Required.
        /// </summary>
        [JsonIgnore()] public const int CATEGORY_MAXLENGTH = 1;
        [Required()] public string Category { get; set; }
        /// <summary>
        /// JCCostTypeId pairs with the JCCostType navigation property, which is the only single
        /// related object on this class.
        /// </summary>
        [ForeignKey()] public int? JCCostTypeId { get; set; }
        [SQLite.Ignore()] public IEnumerable<OrderLine> OrderLine { get; set; }
        [SQLite.Ignore()] public IEnumerable<PurchaseOrderItem> PurchaseOrderItem { get; set; }
        [SQLite.Ignore()] public IEnumerable<Resource> Resource { get; set; }
        /// <summary>
        /// Task here resolves to the model class declared in this namespace. System.Threading.Tasks
        /// is not imported, so the name does not clash with the threading type.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<Task> Task { get; set; }
        /// <summary>
        /// VistaSMCo is Required on this class but optional on Site and Task. byte? still allows
        /// null in memory.
        /// </summary>
        [Required()] public byte? VistaSMCo { get; set; }

        #region Navigation Property Fields

        /// <summary>
        /// Navigation property field for <see cref="JCCostType"/>
        /// </summary>
        [SQLite.Ignore()]
        public JCCostType JCCostType { get; set; }

        #endregion

    }

    /// <summary>
    /// Model representing Specialty
    /// </summary>
    [JsonConverter(typeof(Specialty_JsonConverter))]
    public class Specialty : Code
    {
        /// <summary>
        /// Specialty adds one optional int, SpecialtyLength, to the inherited Code members and the
        /// audit overrides.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        public int? SpecialtyLength { get; set; }

    }

    /// <summary>
    /// Model representing StatementFrequency
    /// </summary>
    [JsonConverter(typeof(StatementFrequency_JsonConverter))]
    public class StatementFrequency : Code
    {
        /// <summary>
        /// StatementFrequency adds no columns beyond the Code base members and the audit overrides.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }

    }

    /// <summary>
    /// Model representing SubProductCategory
    /// </summary>
    [JsonConverter(typeof(SubProductCategory_JsonConverter))]
    public class SubProductCategory : Code
    {
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// Both collections are ignored by sqlite-net and hold related rows only after code assigns
        /// them.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<Inventory> Inventory { get; set; }
        [SQLite.Ignore()] public IEnumerable<ProductSubProductCategory> ProductSubProductCategory { get; set; }

    }

    /// <summary>
    /// Model representing SystemUnitOfMeasure
    /// </summary>
    [JsonConverter(typeof(SystemUnitOfMeasure_JsonConverter))]
    public class SystemUnitOfMeasure : Code
    {
        /// <summary>
        /// SystemUnitOfMeasure declares no members beyond the audit overrides. Unlike
        /// UnitOfMeasure, it has no collections and no external ids.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }

    }

    /// <summary>
    /// Model representing Task
    /// </summary>
    [JsonConverter(typeof(Task_JsonConverter))]
    public class Task : ModelEntity
    {
        /// <summary>
        /// nameof(Task) produces "Task". Inside this namespace the simple name Task means this
        /// class, so code here that needs the threading type must fully qualify it.
        /// </summary>
        public const string TABLE_NAME = nameof(Task);

        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// Appointment and AppointmentTravelLog are ignored collections that stay null unless code
        /// assigns them.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<Appointment> Appointment { get; set; }
        [SQLite.Ignore()] public IEnumerable<AppointmentTravelLog> AppointmentTravelLog { get; set; }
        [JsonIgnore()] public const int DESCRIPTION_MAXLENGTH = 1000;
        [JsonIgnore()] public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore()] public const int EXTERNALNUMBER_MAXLENGTH = 250;
        [JsonIgnore()] public const int NOTES_MAXLENGTH = -1;
        [JsonIgnore()] public const int TASKNUMBER_MAXLENGTH = 250;
        [JsonIgnore()] public const int TASKRATEBASIS_MAXLENGTH = 250;
        /// <summary>
        /// Cost and the standard, overtime and special rates and unit costs are required double?
        /// values. Null is how an unset amount shows in memory.
        /// </summary>
        [Required()] public double? Cost { get; set; }
        /// <summary>
        /// DefaultChecklistInspectionId pairs with the DefaultChecklistInspection navigation
        /// property, whose type is Inspection. IsChecklistInspectionRequired is a separate flag,
        /// and nothing here ties the flag to whether the id is set.
        /// </summary>
        [ForeignKey()] public int? DefaultChecklistInspectionId { get; set; }
        [Required()] public string Description { get; set; }
        [ForeignKey()] public int? EmployeeId { get; set; }
        [ForeignKey()] public string ExternalId { get; set; }
        public string ExternalNumber { get; set; }
        [Required()] public bool? IsChecklistInspectionRequired { get; set; }
        public DateTime? LastIntegratedDateTime { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// OvertimeFactor and SpecialTimeFactor are optional, while OvertimeUnitCost and
        /// SpecialTimeUnitCost are required. A null factor next to a set unit cost is a valid state
        /// for this type.
        /// </summary>
        public double? OvertimeFactor { get; set; }
        [Required()] public double? OvertimeUnitCost { get; set; }
        [Required()] public bool? PayCommission { get; set; }
        /// <summary>
        /// POLeadTime is short?, so it holds -32768 to 32767 or null. PORequired is a separate
        /// required flag.
        /// </summary>
        public short? POLeadTime { get; set; }
        [Required()] public bool? PORequired { get; set; }
        [SQLite.Ignore()] public IEnumerable<Reason> Reason { get; set; }
        /// <summary>
        /// SACId is required on Task but optional on Site.
        /// </summary>
        [Required()] [ForeignKey()] public int? SACId { get; set; }
        [ForeignKey()] public int? SMCostTypeId { get; set; }
        /// <summary>
        /// SourceWarehouseId is required and pairs with the SourceWarehouse navigation property,
        /// whose type is Warehouse.
        /// </summary>
        [Required()] [ForeignKey()] public int? SourceWarehouseId { get; set; }
        public double? SpecialTimeFactor { get; set; }
        [Required()] public double? SpecialTimeUnitCost { get; set; }
        [Required()] public double? StandardHours { get; set; }
        /// <summary>
        /// TaskNumber is required and bounded by TASKNUMBER_MAXLENGTH (250), while Description is
        /// bounded by DESCRIPTION_MAXLENGTH (1000). Neither setter checks its length.
        /// </summary>
        [Required()] public string TaskNumber { get; set; }
        public string TaskRateBasis { get; set; }
        [Required()] public double? TaskRateOvertime { get; set; }
        [Required()] public double? TaskRateSpecial { get; set; }
        [Required()] public double? TaskRateStandard { get; set; }
        /// <summary>
        /// TaskTypeId, EmployeeId, SMCostTypeId and VendorId are optional. Each pairs with the
        /// navigation property of the same name without the Id suffix.
        /// </summary>
        [ForeignKey()] public int? TaskTypeId { get; set; }
        [Required()] public bool? Taxable { get; set; }
        [ForeignKey()] public int? VendorId { get; set; }
        public byte? VistaSMCo { get; set; }

        #region Navigation Property Fields

        /// <summary>
        /// Navigation property field for <see cref="Inspection"/>
        /// </summary>
        [SQLite.Ignore()]
        public Inspection DefaultChecklistInspection { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Employee"/>
        /// </summary>
        [SQLite.Ignore()]
        public Employee Employee { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="SMCostType"/>
        /// </summary>
        [SQLite.Ignore()]
        public SMCostType SMCostType { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Warehouse"/>
        /// </summary>
        [SQLite.Ignore()]
        public Warehouse SourceWarehouse { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="TaskType"/>
        /// </summary>
        [SQLite.Ignore()]
        public TaskType TaskType { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Vendor"/>
        /// </summary>
        [SQLite.Ignore()]
        public Vendor Vendor { get; set; }

        #endregion

    }

    /// <summary>
    /// Model representing TaskType
    /// </summary>
    [JsonConverter(typeof(TaskType_JsonConverter))]
    public class TaskType : Code
    {
        /// <summary>
        /// TaskType adds nothing to the Code base members and the audit overrides.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }

    }

    /// <summary>
    /// Model representing TaxCode
    /// </summary>
    [JsonConverter(typeof(TaxCode_JsonConverter))]
    public class TaxCode : ModelEntity
    {
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// DateTimeOfLastSale is an optional column with no link to the sales totals below.
        /// </summary>
        public DateTime? DateTimeOfLastSale { get; set; }
        [JsonIgnore()] public const int DESCRIPTION_MAXLENGTH = 50;
        [JsonIgnore()] public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore()] public const int EXTERNALNUMBER_MAXLENGTH = 250;
        [JsonIgnore()] public const int NOTES_MAXLENGTH = -1;
        [JsonIgnore()] public const int STATE_MAXLENGTH = 50;
        [JsonIgnore()] public const int TAXCODENUMBER_MAXLENGTH = 50;
        /// <summary>
        /// Description and State are each limited to 50 characters by name only, and TaxCodeNumber,
        /// which is required, has the same limit of 50.
        /// </summary>
        public string Description { get; set; }
        [ForeignKey()] public string ExternalId { get; set; }
        public string ExternalNumber { get; set; }
        /// <summary>
        /// TaxCode declares no navigation properties, so GLAccountId and TaxMethodId are only ids
        /// on this class.
        /// </summary>
        [Required()] [ForeignKey()] public int? GLAccountId { get; set; }
        public DateTime? LastIntegratedDateTime { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Each PTD_ total (ExemptSales, Freight, Misc, Sales, Taxes) has a YTD_ total of the same
        /// name. Nothing in this class rolls one into the other or resets either.
        /// </summary>
        [Required()] public double? PTD_ExemptSales { get; set; }
        [Required()] public double? PTD_Freight { get; set; }
        [Required()] public double? PTD_Misc { get; set; }
        [Required()] public double? PTD_Sales { get; set; }
        [Required()] public double? PTD_Taxes { get; set; }
        public string State { get; set; }
        /// <summary>
        /// Taxable, TaxFreight and TaxMisc are independent required flags. Setting one does not set
        /// the others.
        /// </summary>
        [Required()] public bool? Taxable { get; set; }
        [Required()] public string TaxCodeNumber { get; set; }
        [Required()] public bool? TaxFreight { get; set; }
        [Required()] [ForeignKey()] public int? TaxMethodId { get; set; }
        [Required()] public bool? TaxMisc { get; set; }
        /// <summary>
        /// TaxPercent is a required double?, and this class does not fix its scale.
        /// </summary>
        [Required()] public double? TaxPercent { get; set; }
        [Required()] public double? YTD_ExemptSales { get; set; }
        [Required()] public double? YTD_Freight { get; set; }
        [Required()] public double? YTD_Misc { get; set; }
        [Required()] public double? YTD_Sales { get; set; }
        [Required()] public double? YTD_Taxes { get; set; }

    }

    /// <summary>
    /// Model representing TechLocationHistory
    /// </summary>
    [JsonConverter(typeof(TechLocationHistory_JsonConverter))]
    public class TechLocationHistory : ModelEntity
    {
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// The address-part limits follow the same naming rule as the properties below. For
        /// example, POSTALCO_MAXLENGTH (50) belongs to PostalCo.
        /// </summary>
        [JsonIgnore()] public const int ADDRESS1_MAXLENGTH = 200;
        [JsonIgnore()] public const int ADDRESS2_MAXLENGTH = 100;
        [JsonIgnore()] public const int ADDRESS3_MAXLENGTH = 100;
        [JsonIgnore()] public const int CITY_MAXLENGTH = 50;
        [JsonIgnore()] public const int COUNTRY_MAXLENGTH = 50;
        [JsonIgnore()] public const int EVENTVALUE_MAXLENGTH = 250;
        [JsonIgnore()] public const int POSTALCO_MAXLENGTH = 50;
        [JsonIgnore()] public const int REGION_MAXLENGTH = 50;
        [JsonIgnore()] public const int SUBREGION_MAXLENGTH = 50;
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        /// <summary>
        /// AppointmentId, OrderId and TechEventTypeId pair with the Appointment, Order and
        /// TechEventType navigation properties. EventId has no navigation property on this class.
        /// </summary>
        [ForeignKey()] public int? AppointmentId { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        [ForeignKey()] public int? EventId { get; set; }
        public string EventValue { get; set; }
        /// <summary>
        /// Latitude and Longitude are optional here, while Site marks its coordinates Required.
        /// </summary>
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        /// <summary>
        /// MobileCreatedDateTime and MobileUpdatedDateTime are separate columns from the
        /// CreatedDateTime and LastUpdatedDateTime audit overrides. Setting one pair does not
        /// change the other.
        /// </summary>
        public DateTime? MobileCreatedDateTime { get; set; }
        public DateTime? MobileUpdatedDateTime { get; set; }
        [ForeignKey()] public int? OrderId { get; set; }
        public string PostalCo { get; set; }
        /// <summary>
        /// PostPayments and PrePayments are two distinct ignored collections of the same Payment
        /// type, so they must not be swapped when assigned.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<Payment> PostPayments { get; set; }
        [SQLite.Ignore()] public IEnumerable<Payment> PrePayments { get; set; }
        public string Region { get; set; }
        /// <summary>
        /// ServiceTechId is the only required foreign key here and pairs with the ServiceTech
        /// navigation property.
        /// </summary>
        [Required()] [ForeignKey()] public int? ServiceTechId { get; set; }
        public string SubRegion { get; set; }
        [ForeignKey()] public int? TechEventTypeId { get; set; }

        #region Navigation Property Fields

        /// <summary>
        /// Navigation property field for <see cref="Appointment"/>
        /// </summary>
        [SQLite.Ignore()]
        public Appointment Appointment { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="Order"/>
        /// </summary>
        [SQLite.Ignore()]
        public Order Order { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="ServiceTech"/>
        /// </summary>
        [SQLite.Ignore()]
        public ServiceTech ServiceTech { get; set; }

        /// <summary>
        /// Navigation property field for <see cref="TechEventType"/>
        /// </summary>
        [SQLite.Ignore()]
        public TechEventType TechEventType { get; set; }

        #endregion

    }

    /// <summary>
    /// Model representing Terms
    /// </summary>
    [JsonConverter(typeof(Terms_JsonConverter))]
    public class Terms : Code
    {
        /// <summary>
        /// Terms is a Code row that Site refers to through TermsId.
        /// </summary>
        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        [JsonIgnore()] public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore()] public const int EXTERNALNUMBER_MAXLENGTH = 250;
        /// <summary>
        /// DayOfMonth is byte?, so it takes any value from 0 to 255 or null. This class adds no
        /// calendar-day bound.
        /// </summary>
        public byte? DayOfMonth { get; set; }
        /// <summary>
        /// DiscountDays and DiscountPercent are optional, while DueDays is a required short? that
        /// holds -32768 to 32767.
        /// </summary>
        public short? DiscountDays { get; set; }
        public double? DiscountPercent { get; set; }
        [Required()] public short? DueDays { get; set; }
        /// <summary>
        /// ExternalId and ExternalNumber carry the 100 and 250 limits named above, and
        /// LastIntegratedDateTime sits beside them as an optional column.
        /// </summary>
        [ForeignKey()] public string ExternalId { get; set; }
        public string ExternalNumber { get; set; }
        public DateTime? LastIntegratedDateTime { get; set; }

    }

    /// <summary>
    /// Model representing UnitOfMeasure
    /// </summary>
    [JsonConverter(typeof(UnitOfMeasure_JsonConverter))]
    public class UnitOfMeasure : Code
    {
        /// <summary>
        /// nameof(UnitOfMeasure) produces "UnitOfMeasure" and follows a rename of the class.
        /// </summary>
        public const string TABLE_NAME = nameof(UnitOfMeasure);

        [SQLite.PrimaryKey()]
        public override int Id { get; set; }
        public override System.DateTime CreatedDateTime { get; set; }
        public override int CreatedUserId { get; set; }
        public override System.DateTime LastUpdatedDateTime { get; set; }
        public override int LastUpdatedUserId { get; set; }
        public override System.DateTime? DeletedDateTime { get; set; }
        public override bool IsDeleted { get; set; }
        /// <summary>
        /// Every collection on UnitOfMeasure is ignored by sqlite-net and stays null after a read
        /// until code assigns it.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<DefaultEquipmentMeter> DefaultEquipmentMeter { get; set; }
        [SQLite.Ignore()] public IEnumerable<EMRR> EMRR { get; set; }
        [SQLite.Ignore()] public IEnumerable<EquipmentMeter> EquipmentMeter { get; set; }
        [SQLite.Ignore()] public IEnumerable<EquipmentPMLine> EquipmentPMLine { get; set; }
        [JsonIgnore()] public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore()] public const int EXTERNALNUMBER_MAXLENGTH = 250;
        [ForeignKey()] public string ExternalId { get; set; }
        public string ExternalNumber { get; set; }
        public DateTime? LastIntegratedDateTime { get; set; }
        [SQLite.Ignore()] public IEnumerable<MeterType> MeterType { get; set; }
        [SQLite.Ignore()] public IEnumerable<OrderLine> OrderLine { get; set; }
        /// <summary>
        /// PurchaseInventory and SalesInventory are separate collections of the same Inventory
        /// type. Filling one leaves the other untouched.
        /// </summary>
        [SQLite.Ignore()] public IEnumerable<Inventory> PurchaseInventory { get; set; }
        [SQLite.Ignore()] public IEnumerable<PurchaseOrderItem> PurchaseOrderItem { get; set; }
        [SQLite.Ignore()] public IEnumerable<Inventory> SalesInventory { get; set; }

    }
}
