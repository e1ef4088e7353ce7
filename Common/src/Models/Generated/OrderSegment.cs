/*
 * Describes one segment of an order, stored as a row of a local SQLite table and serialized to
 * JSON through OrderSegment_JsonConverter. Five parallel contact groups (billing, inspection,
 * inventory, service tech and task) repeat much the same address, phone and email columns, and all
 * but billing carry their own customer id. The integer id columns hold foreign keys, and the
 * [Ignore] object and collection properties beside them are not stored. The MAXLENGTH constants
 * give a length limit for each string column.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(OrderSegment_JsonConverter))]
	public partial class OrderSegment : ModelEntity
	{
		/// <summary>
		/// Both constants evaluate to "OrderSegment" through nameof, so they follow any rename of
		/// the class.
		/// </summary>
		public const string TABLE_NAME = nameof(OrderSegment);
		public const string TableName = nameof(OrderSegment);
		/// <summary>
		/// Evaluates to "CustomerId"; because it is bound by nameof, it tracks a rename of the
		/// CustomerId property.
		/// </summary>
		public const string CustomerIdField = nameof(CustomerId);

		/// <summary>
		/// Length limits for the billing columns; they are compile-time values only, and no setter
		/// here checks or truncates a value against them.
		/// </summary>
		[JsonIgnore]
		public const int BILLINGADDRESS1_MAXLENGTH = 200;
		[JsonIgnore]
		public const int BILLINGADDRESS2_MAXLENGTH = 100;
		[JsonIgnore]
		public const int BILLINGADDRESS3_MAXLENGTH = 100;
		[JsonIgnore]
		public const int BILLINGATTENTION_MAXLENGTH = 250;
		[JsonIgnore]
		public const int BILLINGCITY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int BILLINGCOUNTRY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int BILLINGEMAIL_MAXLENGTH = 250;
		[JsonIgnore]
		public const int BILLINGEXT_MAXLENGTH = 5;
		[JsonIgnore]
		public const int BILLINGFAX_MAXLENGTH = 20;
		[JsonIgnore]
		public const int BILLINGNAME_MAXLENGTH = 250;
		[JsonIgnore]
		public const int BILLINGPHONE_MAXLENGTH = 30;
		[JsonIgnore]
		public const int BILLINGPOSTALCODE_MAXLENGTH = 50;
		[JsonIgnore]
		public const int BILLINGREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int BILLINGSUBREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = -1;
		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;
		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;
		/// <summary>
		/// The inspection, inventory, service tech and task groups repeat the same limits: 200 for
		/// Address1, 100 for Address2 and Address3, 250 for Attention, BillingName and Email, 50
		/// for City, Class, Country, PostalCode, Region and SubRegion, 30 for Phone, 20 for Fax and
		/// 5 for Ext.
		/// </summary>
		[JsonIgnore]
		public const int INSPECTIONADDRESS1_MAXLENGTH = 200;
		[JsonIgnore]
		public const int INSPECTIONADDRESS2_MAXLENGTH = 100;
		[JsonIgnore]
		public const int INSPECTIONADDRESS3_MAXLENGTH = 100;
		[JsonIgnore]
		public const int INSPECTIONATTENTION_MAXLENGTH = 250;
		[JsonIgnore]
		public const int INSPECTIONBILLINGNAME_MAXLENGTH = 250;
		[JsonIgnore]
		public const int INSPECTIONCITY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INSPECTIONCLASS_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INSPECTIONCOUNTRY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INSPECTIONEMAIL_MAXLENGTH = 250;
		[JsonIgnore]
		public const int INSPECTIONEXT_MAXLENGTH = 5;
		[JsonIgnore]
		public const int INSPECTIONFAX_MAXLENGTH = 20;
		[JsonIgnore]
		public const int INSPECTIONPHONE_MAXLENGTH = 30;
		[JsonIgnore]
		public const int INSPECTIONPOSTALCODE_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INSPECTIONREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INSPECTIONSUBREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INVENTORYADDRESS1_MAXLENGTH = 200;
		[JsonIgnore]
		public const int INVENTORYADDRESS2_MAXLENGTH = 100;
		[JsonIgnore]
		public const int INVENTORYADDRESS3_MAXLENGTH = 100;
		[JsonIgnore]
		public const int INVENTORYATTENTION_MAXLENGTH = 250;
		[JsonIgnore]
		public const int INVENTORYBILLINGNAME_MAXLENGTH = 250;
		[JsonIgnore]
		public const int INVENTORYCITY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INVENTORYCLASS_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INVENTORYCOUNTRY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INVENTORYEMAIL_MAXLENGTH = 250;
		[JsonIgnore]
		public const int INVENTORYEXT_MAXLENGTH = 5;
		[JsonIgnore]
		public const int INVENTORYFAX_MAXLENGTH = 20;
		[JsonIgnore]
		public const int INVENTORYPHONE_MAXLENGTH = 30;
		[JsonIgnore]
		public const int INVENTORYPOSTALCODE_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INVENTORYREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int INVENTORYSUBREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int NOTES_MAXLENGTH = -1;
		[JsonIgnore]
		public const int PIPNUMBER_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SEGMENTCLASS_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SEGMENTNUMBER_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SERVICETECHADDRESS1_MAXLENGTH = 200;
		[JsonIgnore]
		public const int SERVICETECHADDRESS2_MAXLENGTH = 100;
		[JsonIgnore]
		public const int SERVICETECHADDRESS3_MAXLENGTH = 100;
		[JsonIgnore]
		public const int SERVICETECHATTENTION_MAXLENGTH = 250;
		[JsonIgnore]
		public const int SERVICETECHBILLINGNAME_MAXLENGTH = 250;
		[JsonIgnore]
		public const int SERVICETECHCITY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SERVICETECHCLASS_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SERVICETECHCOUNTRY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SERVICETECHEMAIL_MAXLENGTH = 250;
		[JsonIgnore]
		public const int SERVICETECHEXT_MAXLENGTH = 5;
		[JsonIgnore]
		public const int SERVICETECHFAX_MAXLENGTH = 20;
		[JsonIgnore]
		public const int SERVICETECHPHONE_MAXLENGTH = 30;
		[JsonIgnore]
		public const int SERVICETECHPOSTALCODE_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SERVICETECHREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int SERVICETECHSUBREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int TASKADDRESS1_MAXLENGTH = 200;
		[JsonIgnore]
		public const int TASKADDRESS2_MAXLENGTH = 100;
		[JsonIgnore]
		public const int TASKADDRESS3_MAXLENGTH = 100;
		[JsonIgnore]
		public const int TASKATTENTION_MAXLENGTH = 250;
		[JsonIgnore]
		public const int TASKBILLINGNAME_MAXLENGTH = 250;
		[JsonIgnore]
		public const int TASKCITY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int TASKCLASS_MAXLENGTH = 50;
		[JsonIgnore]
		public const int TASKCOUNTRY_MAXLENGTH = 50;
		[JsonIgnore]
		public const int TASKEMAIL_MAXLENGTH = 250;
		[JsonIgnore]
		public const int TASKEXT_MAXLENGTH = 5;
		[JsonIgnore]
		public const int TASKFAX_MAXLENGTH = 20;
		[JsonIgnore]
		public const int TASKPHONE_MAXLENGTH = 30;
		[JsonIgnore]
		public const int TASKPOSTALCODE_MAXLENGTH = 50;
		[JsonIgnore]
		public const int TASKREGION_MAXLENGTH = 50;
		[JsonIgnore]
		public const int TASKSUBREGION_MAXLENGTH = 50;
		/// <summary>
		/// Marked JsonIgnore but not SQLite Ignore, so it is mapped as a nullable table column
		/// while being flagged to stay out of JSON.
		/// </summary>
		[JsonIgnore]
		public bool? IgnorePostDelay { get; set; }

		/// <summary>
		/// Id carries sqlite-net's PrimaryKey attribute; the overridden audit and deletion members
		/// below are ordinary mapped columns.
		/// </summary>
		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		/// <summary>
		/// Billing block: unlike the four groups that follow, it has no customer id, Class or
		/// amount of its own.
		/// </summary>
		public string BillingAddress1 { get; set; }
		public string BillingAddress2 { get; set; }
		public string BillingAddress3 { get; set; }
		public string BillingAttention { get; set; }
		public string BillingCity { get; set; }
		public string BillingCountry { get; set; }
		public string BillingEmail { get; set; }
		public string BillingExt { get; set; }
		public string BillingFax { get; set; }
		public string BillingName { get; set; }
		public string BillingPhone { get; set; }
		public string BillingPostalCode { get; set; }
		public string BillingRegion { get; set; }
		public string BillingSubRegion { get; set; }
		/// <summary>
		/// Foreign-key ids are plain nullable ints. Assigning the matching [Ignore] object, such as
		/// Component, never updates the id, and setting the id never loads the object, so callers
		/// must keep the two in step.
		/// </summary>
		[ForeignKey]
		public int? ComponentId { get; set; }
		[ForeignKey]
		public int? CustomerId { get; set; }
		public string Description { get; set; }
		[ForeignKey]
		public string ExternalId { get; set; }
		public string ExternalNumber { get; set; }
		/// <summary>
		/// Inspection block: besides the contact columns it carries InspectionAmount,
		/// InspectionPercent and InspectionCustomerId, the last paired with the InspectionCustomer
		/// object below.
		/// </summary>
		public string InspectionAddress1 { get; set; }
		public string InspectionAddress2 { get; set; }
		public string InspectionAddress3 { get; set; }
		public Double? InspectionAmount { get; set; }
		public string InspectionAttention { get; set; }
		public string InspectionBillingName { get; set; }
		public string InspectionCity { get; set; }
		public string InspectionClass { get; set; }
		public string InspectionCountry { get; set; }
		[ForeignKey]
		public int? InspectionCustomerId { get; set; }
		public string InspectionEmail { get; set; }
		public string InspectionExt { get; set; }
		public string InspectionFax { get; set; }
		public Double? InspectionPercent { get; set; }
		public string InspectionPhone { get; set; }
		public string InspectionPostalCode { get; set; }
		public string InspectionRegion { get; set; }
		public string InspectionSubRegion { get; set; }
		/// <summary>
		/// Inventory block follows the inspection layout but has InventoryAmount without a matching
		/// percent column.
		/// </summary>
		public string InventoryAddress1 { get; set; }
		public string InventoryAddress2 { get; set; }
		public string InventoryAddress3 { get; set; }
		public Double? InventoryAmount { get; set; }
		public string InventoryAttention { get; set; }
		public string InventoryBillingName { get; set; }
		public string InventoryCity { get; set; }
		public string InventoryClass { get; set; }
		public string InventoryCountry { get; set; }
		[ForeignKey]
		public int? InventoryCustomerId { get; set; }
		public string InventoryEmail { get; set; }
		public string InventoryExt { get; set; }
		public string InventoryFax { get; set; }
		public string InventoryPhone { get; set; }
		public string InventoryPostalCode { get; set; }
		public string InventoryRegion { get; set; }
		public string InventorySubRegion { get; set; }
		/// <summary>
		/// Both flags are nullable, so null is a third state distinct from false and has to be
		/// tested for on its own.
		/// </summary>
		public bool? IsClosed { get; set; }
		public bool? IsCompleted { get; set; }
		public Double? ItemPercent { get; set; }
		[ForeignKey]
		public int? JobId { get; set; }
		[ForeignKey]
		public int? JobPhaseId { get; set; }
		public DateTime? LastIntegratedDateTime { get; set; }
		[ForeignKey]
		public int? ModifierId { get; set; }
		public string Notes { get; set; }
		/// <summary>
		/// DataAnnotations Required on a nullable int makes validation fail while OrderId is null;
		/// the property itself still accepts null.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? OrderId { get; set; }
		/// <summary>
		/// Child collections are excluded from the table and have no initializer, so they are null
		/// after construction until something assigns them.
		/// </summary>
		[Ignore]
		public IEnumerable<OrderLine> OrderLine { get; set; }
		[Ignore]
		public IEnumerable<OrderSegmentAppointment> OrderSegmentAppointment { get; set; }
		[Ignore]
		public IEnumerable<OrderSegmentAttachment> OrderSegmentAttachment { get; set; }
		/// <summary>
		/// Required like OrderId: a null status fails validation.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? OrderSegmentStatusId { get; set; }
		[Ignore]
		public IEnumerable<OrderSegmentTask> OrderSegmentTask { get; set; }
		[Ignore]
		public IEnumerable<PartCausingFailure> PartCausingFailure { get; set; }
		public string PIPNumber { get; set; }
		[Ignore]
		public IEnumerable<PurchaseOrderItem> PurchaseOrderItem { get; set; }
		[ForeignKey]
		public int? RepairItemId { get; set; }
		public Double? ResourcePercent { get; set; }
		[ForeignKey]
		public int? SACId { get; set; }
		public Double? SegmentAmount { get; set; }
		[ForeignKey]
		public int? SegmentCallTypeId { get; set; }
		public string SegmentClass { get; set; }
		public Double? SegmentEstimatedCost { get; set; }
		[Required]
		public string SegmentNumber { get; set; }
		/// <summary>
		/// The only required Double; validation rejects null, but no range is checked here, so any
		/// value, negatives included, passes.
		/// </summary>
		[Required]
		public Double? SegmentPercent { get; set; }
		[ForeignKey]
		public int? ServiceCenterDivisionId { get; set; }
		/// <summary>
		/// Service tech block mirrors the inspection layout, with ServiceTechAmount and its own
		/// customer id but no percent column; TechPercent further down is a separate field.
		/// </summary>
		public string ServiceTechAddress1 { get; set; }
		public string ServiceTechAddress2 { get; set; }
		public string ServiceTechAddress3 { get; set; }
		public Double? ServiceTechAmount { get; set; }
		public string ServiceTechAttention { get; set; }
		public string ServiceTechBillingName { get; set; }
		public string ServiceTechCity { get; set; }
		public string ServiceTechClass { get; set; }
		public string ServiceTechCountry { get; set; }
		[ForeignKey]
		public int? ServiceTechCustomerId { get; set; }
		public string ServiceTechEmail { get; set; }
		public string ServiceTechExt { get; set; }
		public string ServiceTechFax { get; set; }
		public string ServiceTechPhone { get; set; }
		public string ServiceTechPostalCode { get; set; }
		public string ServiceTechRegion { get; set; }
		public string ServiceTechSubRegion { get; set; }
		/// <summary>
		/// Nullable, so any ordering by SortOrder must decide where null values fall.
		/// </summary>
		public int? SortOrder { get; set; }
		/// <summary>
		/// Pairs with the Warehouse object near the end, whose name differs from this id's.
		/// </summary>
		[ForeignKey]
		public int? SourceWarehouseId { get; set; }
		/// <summary>
		/// Task block carries TaskAmount, TaskPercent and TaskCustomerId, like the inspection
		/// block.
		/// </summary>
		public string TaskAddress1 { get; set; }
		public string TaskAddress2 { get; set; }
		public string TaskAddress3 { get; set; }
		public Double? TaskAmount { get; set; }
		public string TaskAttention { get; set; }
		public string TaskBillingName { get; set; }
		public string TaskCity { get; set; }
		public string TaskClass { get; set; }
		public string TaskCountry { get; set; }
		[ForeignKey]
		public int? TaskCustomerId { get; set; }
		public string TaskEmail { get; set; }
		public string TaskExt { get; set; }
		public string TaskFax { get; set; }
		public Double? TaskPercent { get; set; }
		public string TaskPhone { get; set; }
		public string TaskPostalCode { get; set; }
		public string TaskRegion { get; set; }
		public string TaskSubRegion { get; set; }
		[ForeignKey]
		public int? TaxScheduleId { get; set; }
		public Double? TechPercent { get; set; }
		[ForeignKey]
		public int? TermsId { get; set; }
		/// <summary>
		/// TotalCost and TotalPrice are stored values; nothing here derives them from the amount or
		/// percent columns, so they change only when assigned.
		/// </summary>
		public Double? TotalCost { get; set; }
		public Double? TotalPrice { get; set; }
		public byte? VistaSMCo { get; set; }
		/// <summary>
		/// Reference objects are excluded from the table. Five of them are Customer objects, each
		/// matched to its own id column: Customer to CustomerId, and InspectionCustomer,
		/// InventoryCustomer, ServiceTechCustomer and TaskCustomer to their prefixed ids.
		/// </summary>
		[Ignore]
		public Component Component { get; set; }
		[Ignore]
		public Customer Customer { get; set; }
		[Ignore]
		public Customer InspectionCustomer { get; set; }
		[Ignore]
		public Customer InventoryCustomer { get; set; }
		[Ignore]
		public Job Job { get; set; }
		[Ignore]
		public JobPhase JobPhase { get; set; }
		[Ignore]
		public Modifier Modifier { get; set; }
		[Ignore]
		public Order Order { get; set; }
		[Ignore]
		public OrderSegmentStatus OrderSegmentStatus { get; set; }
		[Ignore]
		public RepairItem RepairItem { get; set; }
		[Ignore]
		public SegmentCallType SegmentCallType { get; set; }
		[Ignore]
		public ServiceCenterDivision ServiceCenterDivision { get; set; }
		[Ignore]
		public Customer ServiceTechCustomer { get; set; }
		[Ignore]
		public Customer TaskCustomer { get; set; }
		[Ignore]
		public Terms Terms { get; set; }
		[Ignore]
		public Warehouse Warehouse { get; set; }
		/// <summary>
		/// Parameterless constructor chained to ModelEntity's; sqlite-net needs one to build
		/// objects from rows, and since nothing is initialized, the required ids begin null.
		/// </summary>
		public OrderSegment() : base()
		{
		}

	}
}
