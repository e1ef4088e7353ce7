/*
 * Records one serial number as a SQLite row and as a JSON object via SerialNumber_JsonConverter.
 * Serial and ChangeReason are Required strings of at most 50 characters. InventoryId, OrderLineId,
 * SiteId and WarehouseId pair id columns with Ignore objects, while RMAId and ShipmentLineId are
 * bare ids. Equipment lists related equipment outside the table, and each Equipment row refers
 * back through its own SerialNumberId.
 */
namespace Common.Models.Generated
{
	using HtmlAgilityPack;
	using Newtonsoft.Json;
	using SQLite;
	using System;
	using System.Collections.Generic;
	using System.Linq.Expressions;

	[JsonConverter(typeof(SerialNumber_JsonConverter))]
	public class SerialNumber : ModelEntity
	{
		/// <summary>
		/// TableName and SiteIdField are nameof strings, "SerialNumber" and "SiteId", so they
		/// follow renames. Unlike in Equipment, SiteId here is not Required.
		/// </summary>
		public const string TableName = nameof(SerialNumber);
		public const string SiteIdField = nameof(SiteId);

		[PrimaryKey]
		override public System.Int32 Id { get; set; }
		
		override public System.DateTime CreatedDateTime { get; set; }
		
		override public System.Int32 CreatedUserId { get; set; }
		
		override public System.DateTime LastUpdatedDateTime { get; set; }
		
		override public System.Int32 LastUpdatedUserId { get; set; }
		
		override public System.Nullable<System.DateTime> DeletedDateTime { get; set; }
		
		override public System.Boolean IsDeleted { get; set; }
		
		[JsonIgnore] public const int CHANGEREASON_MAXLENGTH = 50;
		[Required]
		public System.String ChangeReason { get; set; }
		
		[Ignore] public System.Collections.Generic.IEnumerable<Common.Models.Generated.Equipment> Equipment { get; set; }
		
		[JsonIgnore] public const int EXTERNALID_MAXLENGTH = 100;
		[ForeignKey]
		public System.String ExternalId { get; set; }
		
		[JsonIgnore] public const int EXTERNALNUMBER_MAXLENGTH = 250;
		public System.String ExternalNumber { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> InventoryId { get; set; }
		
		[Ignore] public Common.Models.Generated.Inventory Inventory { get; set; }
		
		public System.Nullable<System.Boolean> IsSold { get; set; }
		
		/// <summary>
		/// InstallDateTime and OrderlineAttachDateTime are JsonIgnore columns. They are stored
		/// locally and left out of Newtonsoft's default JSON contract.
		/// </summary>
		[JsonIgnore]
		public System.Nullable<System.DateTime> InstallDateTime { get; set; }
		
		[JsonIgnore]
		public System.Nullable<System.DateTime> OrderlineAttachDateTime { get; set; }
		
		public System.Nullable<System.DateTime> LastIntegratedDateTime { get; set; }
		
		[Ignore] public Common.Models.Generated.Employee LastUpdatedUser { get; set; }
		
		[JsonIgnore] public const int LOTNUMBER_MAXLENGTH = 50;
		public System.String LotNumber { get; set; }
		
		[JsonIgnore] public const int MANUFSERIALNUMBER_MAXLENGTH = 50;
		public System.String ManufSerialNumber { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> OrderLineId { get; set; }
		
		[Ignore] public Common.Models.Generated.OrderLine OrderLine { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> RMAId { get; set; }
		
		/// <summary>
		/// Selected is Required but nullable, so it is null on a new instance.
		/// </summary>
		[Required]
		public System.Nullable<System.Boolean> Selected { get; set; }
		
		[JsonIgnore] public const int SERIAL_MAXLENGTH = 50;
		[Required]
		public System.String Serial { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> ShipmentLineId { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> SiteId { get; set; }
		
		[Ignore] public Common.Models.Generated.Site Site { get; set; }
		
		[ForeignKey]
		public System.Nullable<System.Int32> WarehouseId { get; set; }
		
		[Ignore] public Common.Models.Generated.Warehouse Warehouse { get; set; }
		
	}
}
