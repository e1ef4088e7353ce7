/*
 * Records one device: a required GUID plus manufacturer, type, app and system strings, each capped
 * at 150 characters by constants that nothing here enforces. It is stored by SQLite-net,
 * serialized through its own converter, and carries an ignored DeviceSession collection that must
 * be filled separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(Device_JsonConverter))]
	public class Device : ModelEntity
	{
		[PrimaryKey]
		public override Int32 Id { get; set; }
		public override DateTime CreatedDateTime { get; set; }
		public override Int32 CreatedUserId { get; set; }
		public override DateTime LastUpdatedDateTime { get; set; }
		public override Int32 LastUpdatedUserId { get; set; }
		public override DateTime? DeletedDateTime { get; set; }
		public override Boolean IsDeleted { get; set; }
		/// <summary>
		/// [Required] on Guid? rejects only null; Guid.Empty passes validation.
		/// </summary>
		[Required]
		public Guid? DeviceGUID { get; set; }
	    [JsonIgnore ]
		public const Int32 DEVICEMANUFACTURER_MAXLENGTH = 150;
		public String DeviceManufacturer { get; set; }
		/// <summary>
		/// SQLite-net does not load this collection, so it is null after a read.
		/// </summary>
		[Ignore]
		public IEnumerable<DeviceSession> DeviceSession { get; set; }
	    [JsonIgnore ]
		public const Int32 DEVICETYPE_MAXLENGTH = 150;
		public String DeviceType { get; set; }
		[Required]
		public Boolean? IsPelravelDevice { get; set; }
	    [JsonIgnore ]
		public const Int32 MOBILEAPPVERSION_MAXLENGTH = 150;
		public String MobileAppVersion { get; set; }
	    [JsonIgnore ]
		public const Int32 SYSTEMTYPE_MAXLENGTH = 150;
		public String SystemType { get; set; }
	    [JsonIgnore ]
		public const Int32 SYSTEMVERSION_MAXLENGTH = 150;
		public String SystemVersion { get; set; }
	}
}
