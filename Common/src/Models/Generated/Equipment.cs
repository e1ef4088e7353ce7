/*
 * Describes one equipment record, both as a row in the local SQLite store and as a JSON object
 * handled by Equipment_JsonConverter. Scalar properties and foreign-key ids are stored columns.
 * Properties marked Ignore hold related objects or collections that the table mapping skips, so
 * they are null on a row read from the table. Each string property follows a MAXLENGTH constant
 * that states its limit. Properties marked JsonIgnore but not Ignore stay local columns, and
 * Newtonsoft's default contract leaves them out of JSON.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	/// <summary>
	/// The attribute makes Newtonsoft pass every Equipment instance to Equipment_JsonConverter, so
	/// that converter decides the JSON shape rather than the property names alone.
	/// </summary>
	[JsonConverter(typeof(Equipment_JsonConverter))]
	public class Equipment : ModelEntity
	{
		/// <summary>
		/// TABLE_NAME and TableName both resolve to "Equipment" through nameof, so renaming the
		/// class updates both. SiteIdField follows a rename of SiteId in the same way.
		/// </summary>
		public const string TABLE_NAME = nameof(Equipment);
		public const string TableName = nameof(Equipment);
		public const string SiteIdField = nameof(SiteId);

		/// <summary>
		/// Id is redeclared as an override so that the PrimaryKey attribute sits on this concrete
		/// type's Id. The audit overrides below carry no attributes of their own.
		/// </summary>
		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		/// <summary>
		/// DeletedDateTime is nullable, while IsDeleted is a plain bool that defaults to false.
		/// Nothing in this class keeps the two in step.
		/// </summary>
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		/// <summary>
		/// Each MAXLENGTH constant gives the character limit for the property right after it, here
		/// 50 for AssetTagNumber. The auto-property setter does not check it, so a longer string is
		/// held as given.
		/// </summary>
		[JsonIgnore] public const int ASSETTAGNUMBER_MAXLENGTH = 50;
		public System.String AssetTagNumber { get; set; }
		
		[JsonIgnore] public const int ATTENTION_MAXLENGTH = 250;
		public System.String Attention { get; set; }
		
		/// <summary>
		/// ComponentEquipment and Components are both Equipment collections that Ignore excludes
		/// from the table. Only ParentEquipmentId below is stored, so any nesting is persisted
		/// through that single column.
		/// </summary>
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.Equipment> ComponentEquipment { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.Equipment> Components { get; set; }
		
		public System.Nullable<System.Boolean> ContractCrossShipCovered { get; set; }
		
		public System.Nullable<System.Boolean> ContractDepotServiceCovered { get; set; }
		
		public System.Nullable<System.DateTime> ContractExpirationDate { get; set; }
		
		public System.Nullable<System.Boolean> ContractLaborCovered { get; set; }
		
		public System.Nullable<System.Boolean> ContractLoanerCovered { get; set; }
		
		public System.Nullable<System.Boolean> ContractPartsCovered { get; set; }
		
		[JsonIgnore] public const int CONTRACTSTATUS_MAXLENGTH = 50;
		public System.String ContractStatus { get; set; }
		
		public System.Nullable<System.Boolean> ContractTelephoneSupportCovered { get; set; }
		
		public System.Nullable<System.Boolean> ContractTimeAndMaterialCovered { get; set; }
		
		public System.Nullable<System.DateTime> DeactivatedDateTime { get; set; }
		
		[JsonIgnore] public const int DESCRIPTION_MAXLENGTH = 1000;
		public System.String Description { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.EquipmentAttachment> EquipmentAttachment { get; set; }
		
		/// <summary>
		/// Each ForeignKey id column sits beside an Ignore object of the related type, and only the
		/// id is stored. For example, loading a row with EquipmentClassId = 7 leaves EquipmentClass
		/// null until it is assigned.
		/// </summary>
		[ForeignKey]
		public System.Nullable<System.Int32> EquipmentClassId { get; set; }
		
		[Ignore] public Common.Models.Generated.EquipmentClass EquipmentClass { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.EquipmentContract> EquipmentContract { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.EquipmentMeter> EquipmentMeter { get; set; }
		
		[JsonIgnore] public const int EQUIPMENTNUMBER_MAXLENGTH = 50;
		public System.String EquipmentNumber { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.EquipmentPMLine> EquipmentPMLine { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> EquipmentStatusId { get; set; }
		
		[Ignore] public Common.Models.Generated.EquipmentStatus EquipmentStatus { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> EquipmentTypeId { get; set; }
		
		[Ignore] public Common.Models.Generated.EquipmentPricing EquipmentType { get; set; }
		
		[JsonIgnore] public const int EXT_MAXLENGTH = 5;
		public System.String Ext { get; set; }
		
		/// <summary>
		/// This is Required but typed Nullable&lt;int&gt;, so a new Equipment holds null here until
		/// a value is set. Readers of ExtendedLaborPeriod must handle null.
		/// </summary>
		[Required]
		public System.Nullable<System.Int32> ExtendedLaborPeriod { get; set; }
		
		[Required]
		public System.Nullable<System.Int32> ExtendedPartsPeriod { get; set; }
		
		public System.Nullable<System.Boolean> ExtendedWarranty { get; set; }
		
		[JsonIgnore] public const int EXTERNALID_MAXLENGTH = 100;
		[ForeignKey]
		public System.String ExternalId { get; set; }
		
		[JsonIgnore] public const int EXTERNALNUMBER_MAXLENGTH = 250;
		public System.String ExternalNumber { get; set; }
		
		[JsonIgnore] public const int FIRSTNAME_MAXLENGTH = 100;
		public System.String FirstName { get; set; }
		
		public System.Nullable<System.DateTime> GeocodedDateTime { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> GeolocationConfirmed { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> GeolocationSourceId { get; set; }
		
		[Ignore] public Common.Models.Generated.GeolocationSource GeolocationSource { get; set; }
		
		public System.Nullable<System.DateTime> InServiceDate { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> InventoryId { get; set; }
		
		[Ignore] public Common.Models.Generated.Inventory Inventory { get; set; }
		
		[JsonIgnore] public const int INVENTORYNUMBER_MAXLENGTH = 250;
		public System.String InventoryNumber { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> IsActive { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> IsCritical { get; set; }
		
		public System.Nullable<System.DateTime> LastGPSDate { get; set; }
		
		public System.Nullable<System.DateTime> LastIntegratedDateTime { get; set; }
		
		[JsonIgnore] public const int LASTNAME_MAXLENGTH = 100;
		public System.String LastName { get; set; }
		
		/// <summary>
		/// Latitude and Longitude are Required nullable doubles that start as null. This class does
		/// no range check on either coordinate.
		/// </summary>
		[Required]
		public System.Nullable<System.Double> Latitude { get; set; }
		
		[JsonIgnore] public const int LOCATION_MAXLENGTH = 250;
		public System.String Location { get; set; }
		
		[Required]
		public System.Nullable<System.Double> Longitude { get; set; }
		
		[JsonIgnore] public const int LOTNUMBER_MAXLENGTH = 50;
		public System.String LotNumber { get; set; }
		
		[JsonIgnore] public const int MANUFACTURERITEMNUMBER_MAXLENGTH = 50;
		public System.String ManufacturerItemNumber { get; set; }
		
		public System.Nullable<System.Boolean> ManufacturerLaborCovered { get; set; }
		
		[JsonIgnore] public const int MANUFACTURERLOTNUMBER_MAXLENGTH = 50;
		public System.String ManufacturerLotNumber { get; set; }
		
		[JsonIgnore] public const int MANUFACTURERNAME_MAXLENGTH = 50;
		public System.String ManufacturerName { get; set; }
		
		public System.Nullable<System.Boolean> ManufacturerPartsCovered { get; set; }
		
		[JsonIgnore] public const int MANUFACTURERSERIALNUMBER_MAXLENGTH = 50;
		public System.String ManufacturerSerialNumber { get; set; }
		
		public System.Nullable<System.Int32> ManufacturerWarrantyLabor { get; set; }
		
		public System.Nullable<System.Int32> ManufacturerWarrantyParts { get; set; }
		
		public System.Nullable<System.DateTime> ManufacturerWarrantyStartDate { get; set; }
		
		public System.Nullable<System.DateTime> ManufDate { get; set; }
		
		/// <summary>
		/// Unlike every other limit here, this one is -1. A check of the form length &lt;=
		/// NOTES_MAXLENGTH would therefore reject every string, even an empty one of length 0.
		/// </summary>
		[JsonIgnore] public const int NOTES_MAXLENGTH = -1;
		public System.String Notes { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> OriginatingInvoiceId { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> OriginatingShipmentLineId { get; set; }
		
		/// <summary>
		/// ParentEquipmentId points at another row of this same Equipment table. ParentEquipment is
		/// the matching object and is not stored.
		/// </summary>
		[ForeignKey]
		public System.Nullable<System.Int32> ParentEquipmentId { get; set; }
		
		[Ignore] public Common.Models.Generated.Equipment ParentEquipment { get; set; }
		
		[JsonIgnore] public const int PHONE_MAXLENGTH = 30;
		public System.String Phone { get; set; }
		
		public System.Nullable<System.Double> Price { get; set; }
		
		public System.Nullable<System.DateTime> PurchaseDate { get; set; }
		
		public System.Nullable<System.Double> Quantity { get; set; }
		
		[JsonIgnore] public const int SERIAL_MAXLENGTH = 50;
		public System.String Serial { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> SerialNumberId { get; set; }
		
		[Ignore] public Common.Models.Generated.SerialNumber SerialNumber { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> ServiceLevelAgreementId { get; set; }
		
		[Ignore] public Common.Models.Generated.ServiceLevelAgreement ServiceLevelAgreement { get; set; }
		
		/// <summary>
		/// ServiceTypeId is a ForeignKey column with no navigation object beside it.
		/// OriginatingInvoiceId and OriginatingShipmentLineId are the same.
		/// </summary>
		[ForeignKey]
		public System.Nullable<System.Int32> ServiceTypeId { get; set; }
		
		[Required][ForeignKey]
		public System.Nullable<System.Int32> SiteId { get; set; }
		
		[Ignore] public Common.Models.Generated.Site Site { get; set; }
		
		public System.Nullable<System.DateTime> SoldDate { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> SoldThruCustomerId { get; set; }
		
		[Ignore] public Common.Models.Generated.Customer SoldThruCustomer { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> SourceWarehouseId { get; set; }
		
		[Ignore] public Common.Models.Generated.Warehouse SourceWarehouse { get; set; }
		
		/// <summary>
		/// As a Nullable&lt;byte&gt;, this holds only null or 0 through 255. An int of 256 needs an
		/// explicit cast, and in an unchecked context that cast wraps it to 0.
		/// </summary>
		public System.Nullable<System.Byte> VistaSMCo { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> WarrantyId { get; set; }
		
		[Ignore] public Common.Models.Generated.Warranty Warranty { get; set; }
		
		/// <summary>
		/// WarrantyIsVoid, WarrantyOverride and the covered flags are independent booleans. Setting
		/// WarrantyIsVoid does not clear WarrantyLaborCovered or WarrantyPartsCovered.
		/// </summary>
		public System.Nullable<System.Boolean> WarrantyIsVoid { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> WarrantyLaborCovered { get; set; }
		
		public System.Nullable<System.DateTime> WarrantyLaborExpirationDate { get; set; }
		
		public System.Nullable<System.Boolean> WarrantyOverride { get; set; }
		
		[Required]
		public System.Nullable<System.Boolean> WarrantyPartsCovered { get; set; }
		
		public System.Nullable<System.DateTime> WarrantyPartsExpirationDate { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> WarrantyTypeId { get; set; }
		
		[Ignore] public Common.Models.Generated.WarrantyType WarrantyType { get; set; }
		
		/// <summary>
		/// This is JsonIgnore without SQLite Ignore. The value is kept as a local column, but
		/// Newtonsoft's default JSON contract neither writes it nor binds it from a payload.
		/// </summary>
		[JsonIgnore]
		public System.Nullable<System.Boolean> IgnorePostDelay { get; set; }
		
	}
}
