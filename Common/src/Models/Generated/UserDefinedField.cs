/*
 * Describes one user-defined field: its bind and field names, the table it belongs to, its
 * UserDefinedType, an optional list, min and max values, a pattern, and flags for where it shows
 * and whether it is read-only or required. Scalars without [Ignore] are SQLite columns, and
 * UserDefinedTypeId and UserDefinedListId are the stored links. The UserDefinedType and
 * UserDefinedList references and every value collection are [Ignore] and must be filled separately
 * after a load. The length constants state limits without enforcing them.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(UserDefinedField_JsonConverter))]
    public class UserDefinedField : ModelEntity
    {
		#region Property

		/// <summary>
		/// These are plain constants rather than [MaxLength] or [StringLength] attributes, so a
		/// BindName of 101 characters passes both the SQLite mapping and DataAnnotations validation
		/// unless a caller compares it against BINDNAME_MAXLENGTH.
		/// </summary>
		[JsonIgnore]
		public const int BINDNAME_MAXLENGTH = 100;

		[JsonIgnore]
		public const int DISPLAYVALUE_MAXLENGTH = 50;

		[JsonIgnore]
		public const int FIELDNAME_MAXLENGTH = 50;

		[JsonIgnore]
		public const int PATTERN_MAXLENGTH = 250;

		[JsonIgnore]
		public const int SUBTYPE_MAXLENGTH = 250;

		[JsonIgnore]
		public const int TABLENAME_MAXLENGTH = 250;

		#endregion

		#region Ignored Properties

		/// <summary>
		/// Has no [Ignore], so the SQLite mapping stores it as an ordinary text column.
		/// </summary>
		public string Type { get; set; }

		#endregion

		#region Ignored Related Entities


		/// <summary>
		/// Without [AutoIncrement], the key stored is the Id assigned before insert, so two new
		/// fields both left at 0 collide on the second insert.
		/// </summary>
		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }


		/// <summary>
		/// [Required] on a string rejects null, empty and whitespace-only values under
		/// DataAnnotations validation, so a BindName of a single space fails just as null does.
		/// </summary>
		[Required]
		public string BindName { get; set; }

        public string DisplayValue { get; set; }

        [Required]
		public string FieldName { get; set; }

        public double? MaxVal { get; set; }

        public double? MinVal { get; set; }

        public string Pattern { get; set; }

        /// <summary>
        /// Each flag is a bool? marked [Required], so null compiles but fails DataAnnotations
        /// validation; only true or false validates.
        /// </summary>
        [Required]
		public bool? ReadOnly { get; set; }

        [Required]
		public bool? Required { get; set; }

        [Required]
		public bool? SendToMobile { get; set; }

        [Required]
		public bool? ShowOnDesktop { get; set; }

        [Required]
		public bool? ShowOnMobile { get; set; }

        [Required]
		public bool? ShowOnReport { get; set; }

        public string Subtype { get; set; }

        /// <summary>
        /// Required like BindName and FieldName. Its limit of 250 comes from TABLENAME_MAXLENGTH
        /// and is checked nowhere in this class.
        /// </summary>
        [Required]
		public string TableName { get; set; }

		/// <summary>
		/// Not [Required], so a field may have no list. UserDefinedTypeId below is required and
		/// must be set before validation passes.
		/// </summary>
		[ForeignKey]
		public int? UserDefinedListId { get; set; }

		[Required]
		[ForeignKey]
		public int? UserDefinedTypeId { get; set; }

        /// <summary>
        /// These [Ignore] collections are never stored in the UserDefinedField table, so after a
        /// load each is null until code assigns it.
        /// </summary>
        [Ignore]
		public IEnumerable<UserDefinedValueAccessory> UserDefinedValueAccessory { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueAction> UserDefinedValueAction { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueActivity> UserDefinedValueActivity { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueActualTime> UserDefinedValueActualTime { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueAppointment> UserDefinedValueAppointment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueCall> UserDefinedValueCall { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueCallItem> UserDefinedValueCallItem { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueCallLine> UserDefinedValueCallLine { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueContract> UserDefinedValueContract { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueContractVisit> UserDefinedValueContractVisit { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueContractVisitAppointment> UserDefinedValueContractVisitAppointment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueContractVisitLine> UserDefinedValueContractVisitLine { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueContractVisitSegment> UserDefinedValueContractVisitSegment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueCustomer> UserDefinedValueCustomer { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueCustomerContact> UserDefinedValueCustomerContact { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueEmployee> UserDefinedValueEmployee { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueEquipment> UserDefinedValueEquipment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueEquipmentMeter> UserDefinedValueEquipmentMeter { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueEquipmentMeterReading> UserDefinedValueEquipmentMeterReading { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueInspection> UserDefinedValueInspection { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueInventory> UserDefinedValueInventory { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueInventoryWarehouse> UserDefinedValueInventoryWarehouse { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrder> UserDefinedValueOrder { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrderLine> UserDefinedValueOrderLine { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrderSegment> UserDefinedValueOrderSegment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrderTemplate> UserDefinedValueOrderTemplate { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrderTemplateAppointment> UserDefinedValueOrderTemplateAppointment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrderTemplateLine> UserDefinedValueOrderTemplateLine { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueOrderTemplateSegment> UserDefinedValueOrderTemplateSegment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValuePartCausingFailure> UserDefinedValuePartCausingFailure { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueQuote> UserDefinedValueQuote { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueQuoteLine> UserDefinedValueQuoteLine { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueQuoteSegment> UserDefinedValueQuoteSegment { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueServiceTech> UserDefinedValueServiceTech { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueShipTo> UserDefinedValueShipTo { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueSite> UserDefinedValueSite { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueSiteDetails> UserDefinedValueSiteDetails { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueTask> UserDefinedValueTask { get; set; }

        [Ignore]
		public IEnumerable<UserDefinedValueWarehouse> UserDefinedValueWarehouse { get; set; }

        /// <summary>
        /// Both references are [Ignore] and only the matching id columns persist, so these must be
        /// resolved from UserDefinedListId and UserDefinedTypeId after reading a row.
        /// </summary>
        [Ignore]
		public UserDefinedList UserDefinedList { get; set; }

        [Ignore]
		public UserDefinedType UserDefinedType { get; set; }

		#endregion
    }
}
