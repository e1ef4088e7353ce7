/*
 * Declares the row types for a local SQLite store: a user account, one entry of a user-defined
 * list, and a family of classes that each hold one user-defined field's value for one record.
 * Every class overrides the same identity and audit members from its base type and marks Id as the
 * sqlite-net primary key. Newtonsoft.Json serializes each type through the converter named on it,
 * not through its default property mapping. Members marked [Ignore] are object references and
 * collections that sqlite-net leaves out of the table. None of these classes gives them an initial
 * value, so they stay null after a load until other code assigns them. Links between rows are held
 * only in the integer or string id properties.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;


namespace Common.Models.Generated
{
	/// <summary>
	/// Holds one account: required name, email and password strings plus two optional flags. JSON
	/// goes through User_JsonConverter, so how a newly added property appears in JSON depends on
	/// that converter.
	/// </summary>
	[JsonConverter(typeof(User_JsonConverter))]
	public class User : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		/// <summary>
		/// The length limits are only published as constants. Nothing in this class truncates or
		/// checks a value against them. For example, a 260-character address exceeds
		/// EMAILADDRESS_MAXLENGTH of 250 but still fits in the property unchanged.
		/// </summary>
		[JsonIgnore]
		public const int EMAILADDRESS_MAXLENGTH = 250;

		[JsonIgnore]
		public const int FIRSTNAME_MAXLENGTH = 50;

		[JsonIgnore]
		public const int LASTNAME_MAXLENGTH = 50;

		/// <summary>
		/// Password is a plain string property with a 100-character limit constant, and nothing
		/// here transforms the value before it is stored or serialized.
		/// </summary>
		[JsonIgnore]
		public const int PASSWORD_MAXLENGTH = 100;

		#endregion

		#region Properties

		/// <summary>
		/// [PrimaryKey] on the override is what sqlite-net finds when it reflects over this type,
		/// so Id becomes the key column of the User table.
		/// </summary>
		[PrimaryKey]
		public override int Id { get; set; }
		/// <summary>
		/// The audit setters store whatever they are given, so creation and update times and user
		/// ids must be filled in by the caller before saving.
		/// </summary>
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		/// <summary>
		/// DeletedDateTime and IsDeleted are separate properties that nothing here keeps in step,
		/// so code that marks a row deleted has to set both.
		/// </summary>
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		/// <summary>
		/// The string type still allows null, so [Required] matters only where some code checks for
		/// it.
		/// </summary>
		[Required]
		public string EmailAddress { get; set; }
		[Required]
		public string FirstName { get; set; }
		/// <summary>
		/// Both flags are nullable, so a row can hold true, false or no value, and a reader has to
		/// decide how null counts.
		/// </summary>
		public bool? IsAPIUser { get; set; }
		public bool? IsPELRAVELUser { get; set; }
        /// <summary>
        /// sqlite-net skips CompanyUser because of [Ignore], so this collection is null after a
        /// user is loaded until other code assigns it.
        /// </summary>
        [Ignore]
        public IEnumerable<CompanyUser> CompanyUser { get; set; }
        [Required]
		public string LastName { get; set; }
		[Required]
		public string Password { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Describes one entry of a user-defined list, tied to its list by UserDefinedListId. It
	/// derives from Code, not ModelEntity, yet overrides the same identity and audit members, so
	/// Code must declare them as overridable.
	/// </summary>
	[JsonConverter(typeof(UserDefinedListValue_JsonConverter))]
	public class UserDefinedListValue : Code {
		#region SubClasses

		#endregion

		#region Fields

		/// <summary>
		/// ExternalId allows 100 characters and ExternalNumber 250. As on User, these constants
		/// only inform callers and are not enforced here.
		/// </summary>
		[JsonIgnore]
		public const int EXTERNALID_MAXLENGTH = 100;

		[JsonIgnore]
		public const int EXTERNALNUMBER_MAXLENGTH = 250;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		/// <summary>
		/// ExternalId is a string marked [ForeignKey], so any reference it holds is matched by text
		/// rather than by an integer id.
		/// </summary>
		[ForeignKey]
		public string ExternalId { get; set; }
		public string ExternalNumber { get; set; }
		/// <summary>
		/// Nullable, so an entry whose time was never set reads as null rather than
		/// DateTime.MinValue.
		/// </summary>
		public DateTime? LastIntegratedDateTime { get; set; }
		/// <summary>
		/// The id is int? even though it is [Required], so a newly built object has null here and
		/// not 0. That lets a caller tell an unset list from a list with id 0.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? UserDefinedListId { get; set; }
        /// <summary>
        /// Each collection matches the UserDefinedListValueId and UserDefinedListValue members on
        /// one value class, such as UserDefinedValueCall. Every one is [Ignore], so sqlite-net
        /// never reads or writes them, and they start out null.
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
        /// Stored as an ordinary column. As a nullable byte it can hold only 0 to 255 or null, so
        /// assigning a larger number requires an explicit cast that wraps.
        /// </summary>
        public byte? VistaCoNumber { get; set; }

        /// <summary>
        /// Only UserDefinedListId persists the link to the list. Setting this object does not
        /// change that id, and loading a row does not fill it.
        /// </summary>
        [Ignore]
        public UserDefinedList UserDefinedList { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
}
namespace Common.Models.Generated
{
	/// <summary>
	/// Holds one user-defined field's value for one record. The value can sit in Value as text, in
	/// UserDefinedListValueId as a list entry, or in SignatureId as a Signature, and nothing here
	/// requires exactly one of them.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueAccessory_JsonConverter))]
	public class UserDefinedValueAccessory : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		/// <summary>
		/// The value here is -1, unlike the positive limits on User and UserDefinedListValue. A
		/// check such as length &gt; VALUE_MAXLENGTH would reject every string, even an empty one,
		/// so callers need to handle this constant on its own.
		/// </summary>
		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		/// <summary>
		/// sqlite-net gives each class its own table named after the type, because no [Table]
		/// attribute is applied. Each class therefore repeats the key override so that its table is
		/// keyed on Id.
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
		/// This class has no reference property for the record it belongs to, so RecordId alone
		/// carries that link.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		/// <summary>
		/// SignatureId and UserDefinedListValueId are optional links: they are nullable and carry
		/// no [Required].
		/// </summary>
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        /// <summary>
        /// These three references mirror the ids above only when loading code assigns them.
        /// Assigning one does not update its id, so saving writes whatever the id properties hold.
        /// </summary>
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Uses the same layout as UserDefinedValueAccessory but has its own converter and table, and
	/// likewise has no reference to the record it describes.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueAction_JsonConverter))]
	public class UserDefinedValueAction : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		/// <summary>
		/// Each value class in this file declares its own VALUE_MAXLENGTH, all -1, rather than
		/// sharing one. Changing one class's constant leaves the others as they are.
		/// </summary>
		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		/// <summary>
		/// RecordId and UserDefinedFieldId together say which field is answered for which record.
		/// No attribute here stops two rows from holding the same pair.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Uses the common value layout with no parent reference, so every link it has is one of the
	/// four id properties.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueActivity_JsonConverter))]
	public class UserDefinedValueActivity : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		/// <summary>
		/// The required ids are int?, so an object built with new has null in them. Code that needs
		/// a value must check HasValue before reading it.
		/// </summary>
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Adds an ActualTime reference to the common layout but no ActualTimeId property, so nothing
	/// on this class stores a key for that object.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueActualTime_JsonConverter))]
	public class UserDefinedValueActualTime : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }
        /// <summary>
        /// Like the other references, ActualTime is skipped by sqlite-net and stays null after a
        /// row is loaded.
        /// </summary>
        [Ignore]
        public ActualTime ActualTime { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Carries an Appointment reference next to the Signature, field and list-value references, all
	/// excluded from the table.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueAppointment_JsonConverter))]
	public class UserDefinedValueAppointment : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		/// <summary>
		/// Value and UserDefinedListValueId are independent. This class derives neither from the
		/// other, so a row can hold both or neither.
		/// </summary>
		public string Value { get; set; }
        [Ignore]
        public Appointment Appointment { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Holds a Call reference, but the only stored link to a record is still RecordId.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueCall_JsonConverter))]
	public class UserDefinedValueCall : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Call Call { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Has no parent object reference, unlike UserDefinedValueCall and UserDefinedValueCallLine, so
	/// only RecordId ties it to a record.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueCallItem_JsonConverter))]
	public class UserDefinedValueCallItem : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Adds a CallLine reference which, as with the Call variant, loading the row does not fill.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueCallLine_JsonConverter))]
	public class UserDefinedValueCallLine : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public CallLine CallLine { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Holds a Contract reference besides the usual three. None of the three ContractVisit classes
	/// that follow has a reference of its own kind.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueContract_JsonConverter))]
	public class UserDefinedValueContract : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Contract Contract { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Only Signature, UserDefinedField and UserDefinedListValue references exist here, and the
	/// visit itself is reached through RecordId.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueContractVisit_JsonConverter))]
	public class UserDefinedValueContractVisit : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// Uses the shared layout with its own converter and table. Its record is reached only through
	/// RecordId.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueContractVisitAppointment_JsonConverter))]
	public class UserDefinedValueContractVisitAppointment : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
	/// <summary>
	/// The last value class in this file uses the same layout and rules as the others: two required
	/// ids, two optional ids, a text Value and three ignored references.
	/// </summary>
	[JsonConverter(typeof(UserDefinedValueContractVisitLine_JsonConverter))]
	public class UserDefinedValueContractVisitLine : ModelEntity {
		#region SubClasses

		#endregion

		#region Fields

		[JsonIgnore]
		public const int VALUE_MAXLENGTH = -1;

		#endregion

		#region Properties

		[PrimaryKey]
		public override int Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override int CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override int LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override bool IsDeleted { get; set; }
		[Required]
		[ForeignKey]
		public int? RecordId { get; set; }
		[ForeignKey]
		public int? SignatureId { get; set; }
		[Required]
		[ForeignKey]
		public int? UserDefinedFieldId { get; set; }
		[ForeignKey]
		public int? UserDefinedListValueId { get; set; }
		public string Value { get; set; }
        [Ignore]
        public Signature Signature { get; set; }
        [Ignore]
        public UserDefinedField UserDefinedField { get; set; }
        [Ignore]
        public UserDefinedListValue UserDefinedListValue { get; set; }

		#endregion

		#region Constructors



		#endregion
	}
}
