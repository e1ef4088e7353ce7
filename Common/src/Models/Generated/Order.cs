/*
 * Holds one order as a plain data object. Its scalar properties map to columns of the sqlite-net
 * table named by TableName; every [Ignore] property is a related object or collection that
 * sqlite-net neither stores nor loads. Many foreign keys are nullable ints paired by name with an
 * [Ignore] navigation property, such as AssignedToId with AssignedTo. The key and its object are
 * set independently, so code that loads or saves an order must keep them in step. The class has no
 * methods: JSON goes through Order_JsonConverter, and string length limits sit in public constants
 * that nothing in the class enforces.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using Common.Models;

namespace Common.Models.Generated
{
    /// <summary>
    /// Newtonsoft hands both reading and writing of every Order to Order_JsonConverter, so the JSON
    /// shape is decided by that converter, not by this property list; check the converter when
    /// adding or renaming a property.
    /// </summary>
    [JsonConverter(typeof(Order_JsonConverter))]
    public class Order : ModelEntity
    {
        /// <summary>
        /// nameof gives the string "Order" at compile time, so a class rename updates it too; with
        /// no Table attribute on the class, this is also the table name sqlite-net uses by default.
        /// </summary>
        public const string TableName = nameof(Order);
        /// <summary>
        /// These give the column names "Id", "CustomerId" and "SiteId" for building queries, and
        /// they follow property renames; only these three columns have such a constant.
        /// </summary>
        public const string IdField = nameof(Id);
        public const string CustomerIdField = nameof(CustomerId);
        public const string SiteIdField = nameof(SiteId);

        /// <summary>
        /// Each limit pairs by name with a string property below and is a compile-time value; no
        /// setter here checks it. For example, a BillingName of 250 characters is within its limit
        /// and one of 251 is not, but both can be assigned.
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
        public const int BILLINGCITY_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGCOUNTRY_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGEMAIL_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGEXT_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGNAME_MAXLENGTH = 250;
        [JsonIgnore]
        public const int BILLINGPHONE_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGPOSTALCODE_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGREGION_MAXLENGTH = 150;
        [JsonIgnore]
        public const int BILLINGSUBREGION_MAXLENGTH = 150;
        [JsonIgnore]
        public const int CUSTOMERPO_MAXLENGTH = 150;
        [JsonIgnore]
        public const int DESCRIPTION_MAXLENGTH = 1000;
        [JsonIgnore]
        public const int EXTERNALID_MAXLENGTH = 100;
        [JsonIgnore]
        public const int EXTERNALNUMBER_MAXLENGTH = 250;
        [JsonIgnore]
        public const int JOBNUMBER_MAXLENGTH = 150;
        [JsonIgnore]
        public const int ORDEREDBY_MAXLENGTH = 1000;
        /// <summary>
        /// OrderNumber and TrackingNumber have the smallest limit at 50, while Description and
        /// OrderedBy have the largest at 1000.
        /// </summary>
        [JsonIgnore]
        public const int ORDERNUMBER_MAXLENGTH = 50;
        /// <summary>
        /// The ShipTo limits match the Billing limits one for one. Address1 is 200 and Address2 and
        /// Address3 are 100 each, so the three address lines together hold at most 400 characters.
        /// </summary>
        [JsonIgnore]
        public const int SHIPTOADDRESS1_MAXLENGTH = 200;
        [JsonIgnore]
        public const int SHIPTOADDRESS2_MAXLENGTH = 100;
        [JsonIgnore]
        public const int SHIPTOADDRESS3_MAXLENGTH = 100;
        [JsonIgnore]
        public const int SHIPTOATTENTION_MAXLENGTH = 250;
        [JsonIgnore]
        public const int SHIPTOCITY_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTOCOUNTRY_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTOEMAIL_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTOEXT_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTONAME_MAXLENGTH = 250;
        [JsonIgnore]
        public const int SHIPTOPHONE_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTOPOSTALCODE_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTOREGION_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SHIPTOSUBREGION_MAXLENGTH = 150;
        /// <summary>
        /// The Site block has no Attention or Name limits, matching the Site properties, which have
        /// neither field.
        /// </summary>
        [JsonIgnore]
        public const int SITEADDRESS1_MAXLENGTH = 200;
        [JsonIgnore]
        public const int SITEADDRESS2_MAXLENGTH = 100;
        [JsonIgnore]
        public const int SITEADDRESS3_MAXLENGTH = 100;
        [JsonIgnore]
        public const int SITECITY_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITECOUNTRY_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITEEMAIL_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITEEXT_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITEPHONE_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITEPOSTALCODE_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITEREGION_MAXLENGTH = 150;
        [JsonIgnore]
        public const int SITESUBREGION_MAXLENGTH = 150;
        [JsonIgnore]
        public const int TECHORDERSTATUS_MAXLENGTH = 150;
        [JsonIgnore]
        public const int TRACKINGNUMBER_MAXLENGTH = 50;

        /// <summary>
        /// Overrides a ModelEntity member and is the sqlite-net primary key; with no AutoIncrement
        /// attribute, this class does not ask sqlite-net to generate the value.
        /// </summary>
        [PrimaryKey]
        public override int Id 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// The audit members are plain auto-properties; nothing in this class stamps the creating
        /// or updating user or time, so whoever saves the order has to set them.
        /// </summary>
        public override DateTime CreatedDateTime 
        { 
            get; 
            set; 
        } // database field
        public override int CreatedUserId 
        { 
            get; 
            set; 
        } // database field
        public override DateTime LastUpdatedDateTime 
        { 
            get; 
            set; 
        } // database field
        public override int LastUpdatedUserId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// DeletedDateTime and IsDeleted are stored separately, and nothing here keeps them
        /// consistent; IsDeleted can be true while DeletedDateTime is null.
        /// </summary>
        public override DateTime? DeletedDateTime 
        { 
            get; 
            set; 
        } // database field
        public override bool IsDeleted 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Key columns are int?, so null can be stored to mean no linked row.
        /// </summary>
        [ForeignKey]
        public int? ApplyToInvoiceId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// [Ignore] keeps sqlite-net from making a column, so this collection is null on a new
        /// instance and on a row read from the table until other code assigns it.
        /// </summary>
        [Ignore]
        public IEnumerable<Appointment> Appointment 
        { 
            get; 
            set; 
        } // from the "model"
        /// <summary>
        /// [Required] does not change the type: a new Order has AssignedDate null, and only code
        /// that reads the attribute acts on it.
        /// </summary>
        [Required]
        public DateTime? AssignedDate 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Setting AssignedToId does not change AssignedTo, and setting AssignedTo does not change
        /// AssignedToId; only the id is written to the table.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? AssignedToId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public Employee AssignedTo 
        { 
            get; 
            set; 
        } // from the navigation
        /// <summary>
        /// The billing strings may be null and may exceed their limits above; neither case is
        /// rejected here.
        /// </summary>
        public string BillingAddress1 
        { 
            get; 
            set; 
        } // database field
        public string BillingAddress2 
        { 
            get; 
            set; 
        } // database field
        public string BillingAddress3 
        { 
            get; 
            set; 
        } // database field
        public string BillingAttention 
        { 
            get; 
            set; 
        } // database field
        public string BillingCity 
        { 
            get; 
            set; 
        } // database field
        public string BillingCountry 
        { 
            get; 
            set; 
        } // database field
        public string BillingEmail 
        { 
            get; 
            set; 
        } // database field
        public string BillingExt 
        { 
            get; 
            set; 
        } // database field
        public string BillingName 
        { 
            get; 
            set; 
        } // database field
        public string BillingPhone 
        { 
            get; 
            set; 
        } // database field
        public string BillingPostalCode 
        { 
            get; 
            set; 
        } // database field
        public string BillingRegion 
        { 
            get; 
            set; 
        } // database field
        public string BillingSubRegion 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? CallTypeId 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? CompletedById 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// CompletedDateTime and CompletedById are set separately, so one can hold a value while
        /// the other is null.
        /// </summary>
        public DateTime? CompletedDateTime 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// The contract visit fields are separate columns with no navigation objects here, and none
        /// is derived from the others.
        /// </summary>
        [ForeignKey]
        public int? ContractScheduleCycleId 
        { 
            get; 
            set; 
        } // database field
        public DateTime? ContractVisitDate 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? ContractVisitId 
        { 
            get; 
            set; 
        } // database field
        public double? ContractVisitMeterValue 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? CreatedOriginId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// CustomerId is marked Required yet is int?, so an order starts with null here;
        /// CustomerIdField names this column for queries.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? CustomerId 
        { 
            get; 
            set; 
        } // database field
        public string CustomerPO 
        { 
            get; 
            set; 
        } // database field
        public string Description 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// The scale of DiscountPercent is not fixed by this class and nothing applies it to
        /// TotalPrice.
        /// </summary>
        [Required]
        public double? DiscountPercent 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Each required flag is bool?, with three states. For Dispatched null, `Dispatched ==
        /// true` is false, but `Dispatched.Value` throws InvalidOperationException.
        /// </summary>
        [Required]
        public bool? Dispatched 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? DivisionId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<EquipmentMeterReading> EquipmentMeterReading 
        { 
            get; 
            set; 
        } // from the "model"
        public DateTime? ExpectedShipDate 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Unlike the other keys, ExternalId is a string, capped at 100 characters, while
        /// ExternalNumber allows 250.
        /// </summary>
        [ForeignKey]
        public string ExternalId 
        { 
            get; 
            set; 
        } // database field
        public string ExternalNumber 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? Finalized 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// The charge and total columns are stored as given; nothing here sums segments, lines or
        /// payments into them.
        /// </summary>
        public double? FreightCharge 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? FreightCollect 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// IsCredit, IsQuote, IsTemplate and IsTransfer are independent flags; nothing here stops
        /// more than one from being true.
        /// </summary>
        [Required]
        public bool? IsCredit 
        { 
            get; 
            set; 
        } // database field
        public bool? IsJobTypeWorkOrder 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? IsQuote 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? IsTemplate 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? IsTransfer 
        { 
            get; 
            set; 
        } // database field
        public string JobNumber 
        { 
            get; 
            set; 
        } // database field
        public DateTime? LastIntegratedDateTime 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Latitude and Longitude are unchecked doubles, so any value, including one outside a
        /// coordinate range, can be stored.
        /// </summary>
        public double? Latitude 
        { 
            get; 
            set; 
        } // database field
        public double? Longitude 
        { 
            get; 
            set; 
        } // database field
        public double? MiscCharge 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? OnHold 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<OrderAttachment> OrderAttachment 
        { 
            get; 
            set; 
        } // from the "model"
        public DateTime? OrderCancelDate 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public DateTime? OrderDate 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// OrderedBy text, capped at 1000, and OrderedById are separate columns, and neither is
        /// filled from the other.
        /// </summary>
        public string OrderedBy 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? OrderedById 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<OrderNote> OrderNote 
        { 
            get; 
            set; 
        } // from the "model"
        /// <summary>
        /// OrderNumber is marked Required and capped at 50; no Unique or Indexed attribute is
        /// present, so duplicates are not prevented by this mapping.
        /// </summary>
        [Required]
        public string OrderNumber 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<OrderSegment> OrderSegment 
        { 
            get; 
            set; 
        } // from the "model"
        /// <summary>
        /// OrderStatusId pairs with the OrderStatus navigation.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? OrderStatusId 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? OrderTakenById 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<OrderTaxCode> OrderTaxCode 
        { 
            get; 
            set; 
        } // from the "model"
        [ForeignKey]
        public int? OrderTemplateId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<Payment> Payment 
        { 
            get; 
            set; 
        } // from the "model"
        [Required]
        public bool? PORequestPrinted 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? Printed 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// PriorityId is the stored key for the CallPriority navigation even though the names
        /// differ.
        /// </summary>
        [ForeignKey]
        public int? PriorityId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<PurchaseOrder> PurchaseOrder 
        { 
            get; 
            set; 
        } // from the "model"
        [ForeignKey]
        public int? ReasonId 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? RegionId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// Of the three related keys, only RelatedCallId has a navigation object here; the contract
        /// and quote links exist only as ids.
        /// </summary>
        [ForeignKey]
        public int? RelatedCallId 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? RelatedContractId 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? RelatedQuoteId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<RepairItem> RepairItem 
        { 
            get; 
            set; 
        } // from the "model"
        [ForeignKey]
        public int? SACId 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? SalesTypeId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// SelectedRepairItemId points at one repair item, while the RepairItem collection is
        /// loaded separately; nothing here requires the selected item to be in that collection.
        /// </summary>
        [ForeignKey]
        public int? SelectedRepairItemId 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? ServiceCenterId 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// ServiceDispatched carries no Required mark, unlike Dispatched, so null is expected here.
        /// </summary>
        public bool? ServiceDispatched 
        { 
            get; 
            set; 
        } // database field
        public DateTime? ShipDate 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? ShipThenInvoice 
        { 
            get; 
            set; 
        } // database field
        public string ShipToAddress1 
        { 
            get; 
            set; 
        } // database field
        public string ShipToAddress2 
        { 
            get; 
            set; 
        } // database field
        public string ShipToAddress3 
        { 
            get; 
            set; 
        } // database field
        public string ShipToAttention 
        { 
            get; 
            set; 
        } // database field
        public string ShipToCity 
        { 
            get; 
            set; 
        } // database field
        public string ShipToCountry 
        { 
            get; 
            set; 
        } // database field
        public string ShipToEmail 
        { 
            get; 
            set; 
        } // database field
        public string ShipToExt 
        { 
            get; 
            set; 
        } // database field
        public string ShipToName 
        { 
            get; 
            set; 
        } // database field
        public string ShipToPhone 
        { 
            get; 
            set; 
        } // database field
        public string ShipToPostalCode 
        { 
            get; 
            set; 
        } // database field
        public string ShipToRegion 
        { 
            get; 
            set; 
        } // database field
        public string ShipToSubRegion 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? ShipViaId 
        { 
            get; 
            set; 
        } // database field
        public double? ShipWeight 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// The site address text is stored on the order beside SiteId and the Site object; nothing
        /// here copies between them, so they can differ.
        /// </summary>
        public string SiteAddress1 
        { 
            get; 
            set; 
        } // database field
        public string SiteAddress2 
        { 
            get; 
            set; 
        } // database field
        public string SiteAddress3 
        { 
            get; 
            set; 
        } // database field
        public string SiteCity 
        { 
            get; 
            set; 
        } // database field
        public string SiteCountry 
        { 
            get; 
            set; 
        } // database field
        public string SiteEmail 
        { 
            get; 
            set; 
        } // database field
        public string SiteExt 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// SiteIdField names this column; the key is marked Required but starts null.
        /// </summary>
        [Required]
        [ForeignKey]
        public int? SiteId 
        { 
            get; 
            set; 
        } // database field
        public string SitePhone 
        { 
            get; 
            set; 
        } // database field
        public string SitePostalCode 
        { 
            get; 
            set; 
        } // database field
        public string SiteRegion 
        { 
            get; 
            set; 
        } // database field
        public string SiteSubRegion 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? SkipAutoSelect 
        { 
            get; 
            set; 
        } // database field
        public DateTime? SLADate 
        { 
            get; 
            set; 
        } // database field
        [Required]
        public bool? SpecialCommission 
        { 
            get; 
            set; 
        } // database field
        public bool? StockPulled 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? TargetWarehouseId 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? TaxScheduleId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public IEnumerable<TechLocation> TechLocation 
        { 
            get; 
            set; 
        } // from the "model"
        [Ignore]
        public IEnumerable<TechLocationHistory> TechLocationHistory 
        { 
            get; 
            set; 
        } // from the "model"
        /// <summary>
        /// TechOrderStatus is free text capped at 150 and is independent of OrderStatusId.
        /// </summary>
        public string TechOrderStatus 
        { 
            get; 
            set; 
        } // database field
        [Required]
        [ForeignKey]
        public int? TermsId 
        { 
            get; 
            set; 
        } // database field
        public double? TotalCost 
        { 
            get; 
            set; 
        } // database field
        public double? TotalPrice 
        { 
            get; 
            set; 
        } // database field
        public string TrackingNumber 
        { 
            get; 
            set; 
        } // database field
        /// <summary>
        /// These byte? columns hold 0 to 255 or null.
        /// </summary>
        public byte? VistaJCCo 
        { 
            get; 
            set; 
        } // database field
        public byte? VistaSMCo 
        { 
            get; 
            set; 
        } // database field
        [ForeignKey]
        public int? WaitingForId 
        { 
            get; 
            set; 
        } // database field
        [Ignore]
        public CallPriority CallPriority 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public CallType CallType 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Employee CompletedBy 
        { 
            get; 
            set; 
        } // from the navigation
        /// <summary>
        /// No id property in this class pairs with ContactInfo or CustomerContact, so these two
        /// objects are not tied to any stored key here.
        /// </summary>
        [Ignore]
        public ContactInfo ContactInfo 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public CreatedOrigin CreatedOrigin 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Customer Customer 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public CustomerContact CustomerContact 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Division Division 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public OrderStatus OrderStatus 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Employee OrderTakenBy 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Reason Reason 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Region Region 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Call RelatedCall 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public RepairItem SelectedRepairItem 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public ServiceCenter ServiceCenter 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public ShipVia ShipVia 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Site Site 
        { 
            get; 
            set; 
        } // from the navigation
        /// <summary>
        /// TargetWarehouse is typed Warehouse and pairs with TargetWarehouseId.
        /// </summary>
        [Ignore]
        public Warehouse TargetWarehouse 
        { 
            get; 
            set; 
        } // from the navigation
        [Ignore]
        public Terms Terms 
        { 
            get; 
            set; 
        } // from the navigation
    }
}
