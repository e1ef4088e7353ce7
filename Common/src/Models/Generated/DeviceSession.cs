/*
 * Holds one session of a device for a service tech, identified by a required correlation group
 * GUID, device GUID, settings text and tech key. It is stored by SQLite-net and serialized through
 * its own converter; Device and ServiceTech are ignored objects that are assigned separately.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(DeviceSession_JsonConverter))]
	public class DeviceSession : ModelEntity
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
		/// The foreign key is a Guid? rather than an Int32?, so code joining on it must compare
		/// GUIDs.
		/// </summary>
		[Required]
		[ForeignKey]
		public Guid? CorrelationGroupId { get; set; }
		[Required]
		public Guid? DeviceGUID { get; set; }
	    /// <summary>
	    /// DeviceSettings has limit -1 and is required, so null fails validation, and so does an
	    /// empty string under the attribute's default settings.
	    /// </summary>
	    [JsonIgnore ]
		public const Int32 DEVICESETTINGS_MAXLENGTH = -1;
		[Required]
		public String DeviceSettings { get; set; }
		[Required]
		[ForeignKey]
		public Int32? ServiceTechId { get; set; }
		/// <summary>
		/// TechUTCOffset is optional and a Double, so it can hold fractional offsets or be null.
		/// </summary>
		public Double? TechUTCOffset { get; set; }
		[Ignore]
		public Device Device { get; set; }
		[Ignore]
		public ServiceTech ServiceTech { get; set; }
	}
}
