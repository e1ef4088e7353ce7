/*
 * Describes a captured signature row: the signer's email and full name, a required link to an
 * attachment through AttachmentId, and two nullable ids stored locally. Scalar properties without
 * [Ignore] become SQLite columns. The many [Ignore] collections and the Attachment reference are
 * left out of the table and must be filled by whatever loads related rows. JSON reading and
 * writing goes through the converter named on the class.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Common.Models.Generated
{
    [JsonConverter(typeof(Signature_JsonConverter))]
    public class Signature : ModelEntity, AttachmentEntity
    {
		#region Property

		/// <summary>
		/// Carries [JsonIgnore] but no [Ignore], so SQLite keeps it as a column while Json.NET's
		/// contract resolution marks it as ignored; the same holds for UserDefinedFieldId.
		/// </summary>
		[JsonIgnore]
		public int? RecordId { get; set; }

		[JsonIgnore]
		public int? UserDefinedFieldId { get; set; }

		/// <summary>
		/// These limits are plain constants, not [MaxLength] or [StringLength] attributes, so
		/// neither the SQLite mapping nor DataAnnotations validation applies them on its own;
		/// callers must check, for example, that FullName.Length stays at or below 1000.
		/// </summary>
		[JsonIgnore]
		public const int EMAIL_MAXLENGTH = -1;

		[JsonIgnore]
		public const int FULLNAME_MAXLENGTH = 1000;

		#endregion

		#region Ignored Properties

		#endregion

		#region Ignored Related Entities


		/// <summary>
		/// No [AutoIncrement] goes with [PrimaryKey], so the Id set before insert is the key
		/// stored, and a second insert with the same Id breaks the primary-key constraint.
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
		/// The type admits null, yet [Required] makes DataAnnotations validation reject a null
		/// AttachmentId, so a missing link is caught only when validation runs, not at compile
		/// time.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? AttachmentId { get; set; }

        public string Email { get; set; }

        public string FullName { get; set; }

        /// <summary>
        /// This collection and the ones below are [Ignore], so they are never read from or written
        /// to the Signature table, and a freshly loaded row has each of them null.
        /// </summary>
        [Ignore]
		public IEnumerable<Payment> Payment { get; set; }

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
        /// Has no [Ignore], so it is stored as a nullable single-byte column holding 0 to 255 or
        /// null.
        /// </summary>
        public byte? VistaSMCo { get; set; }


        /// <summary>
        /// Kept off the table by [Ignore]. Only AttachmentId is stored, so this reference stays
        /// null after a load until it is set from that id.
        /// </summary>
        [Ignore]
		public Attachment Attachment { get; set; }

		#endregion
    }
}
