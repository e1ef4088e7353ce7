using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	/// <summary>
	/// Describes the default meter settings for an equipment type: intervals, a burn rate, a name
	/// and a number. It is stored by SQLite-net and serialized through its own converter. Required
	/// numeric fields are nullable so that validation catches unset values. The related objects and
	/// the EquipmentMeter collection are not stored and must be assigned by other code.
	/// </summary>
	[JsonConverter(typeof(DefaultEquipmentMeter_JsonConverter))]
	public class DefaultEquipmentMeter : ModelEntity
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
		/// DefaultActionInterval and DefaultBurnRate are Int32?, while DefaultReadDaysInterval
		/// below is Double?, so only the read interval can hold fractions.
		/// </summary>
		[Required]
		public Int32? DefaultActionInterval { get; set; }
		[Required]
		public Int32? DefaultBurnRate { get; set; }
	    [JsonIgnore ]
		public const Int32 DEFAULTMETERNAME_MAXLENGTH = 50;
		public String DefaultMeterName { get; set; }
	    [JsonIgnore ]
		public const Int32 DEFAULTMETERNUMBER_MAXLENGTH = 20;
		public String DefaultMeterNumber { get; set; }
		[Required]
		public Double? DefaultReadDaysInterval { get; set; }
		[Ignore]
		public IEnumerable<EquipmentMeter> EquipmentMeter { get; set; }
		[Required]
		[ForeignKey]
		public Int32? EquipmentTypeId { get; set; }
		[Required]
		public Boolean? IsDefaultMeter { get; set; }
		[Required]
		[ForeignKey]
		public Int32? MeterTypeId { get; set; }
		/// <summary>
		/// The property named Required is separate from the [Required] attribute above it: the
		/// attribute only makes null invalid, and the property's true or false value is ordinary
		/// data.
		/// </summary>
		[Required]
		public Boolean? Required { get; set; }
		[Required]
		[ForeignKey]
		public Int32? UnitOfMeasureId { get; set; }
		[Ignore]
		public EquipmentPricing EquipmentPricing { get; set; }
		[Ignore]
		public MeterType MeterType { get; set; }
		[Ignore]
		public UnitOfMeasure UnitOfMeasure { get; set; }
	}
}
