/*
 * Maps an equipment meter row whose equipment, meter type and unit are required ids. [Ignore]
 * properties carry the related objects plus the meter's plain and location readings. JSON is
 * handled by EquipmentMeter_JsonConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EquipmentMeter_JsonConverter))]
	public partial class EquipmentMeter : ModelEntity
	{
		[JsonIgnore]
		public const int EQUIPMENTMETERNAME_MAXLENGTH = 50;
		[JsonIgnore]
		public const int EQUIPMENTMETERNUMBER_MAXLENGTH = 20;

		/// <summary>
		/// Excluded from JSON, but it lacks [Ignore], so it is still a SQLite column.
		/// </summary>
		[JsonIgnore]
		public bool? IgnorePostDelay { get; set; }

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		/// <summary>
		/// The [Required] int? fields reject only null, so a value of 0 still passes.
		/// </summary>
		[Required]
		public int? ActionInterval { get; set; }

		[Required]
		public int? BurnRate { get; set; }

		[Required, ForeignKey]
		public int? EquipmentId { get; set; }

		[Ignore]
		public IEnumerable<EquipmentMeterLocationReading> EquipmentMeterLocationReading { get; set; }

		public string EquipmentMeterName { get; set; }

		public string EquipmentMeterNumber { get; set; }

		[Ignore]
		public IEnumerable<EquipmentMeterReading> EquipmentMeterReading { get; set; }

		[ForeignKey]
		public int? FromDefaultMeterId { get; set; }

		[Required]
		public bool? IsDefaultMeter { get; set; }

		/// <summary>
		/// By name, this id pairs with LatestMeterReading below, which is an EquipmentMeterReading.
		/// FromDefaultMeterId pairs with DefaultEquipmentMeter.
		/// </summary>
		[ForeignKey]
		public int? LatestMeterReadingId { get; set; }

		[Required, ForeignKey]
		public int? MeterTypeId { get; set; }

		[Required]
		public int? ReadDaysInterval { get; set; }

		/// <summary>
		/// A bool? property named Required that itself carries [Required]: false is valid, and only
		/// null fails.
		/// </summary>
		[Required]
		public bool? Required { get; set; }

		[Required, ForeignKey]
		public int? UnitOfMeasureId { get; set; }

		[Ignore]
		public DefaultEquipmentMeter DefaultEquipmentMeter { get; set; }
		[Ignore]
		public Equipment Equipment { get; set; }
		[Ignore]
		public EquipmentMeterReading LatestMeterReading { get; set; }
		[Ignore]
		public MeterType MeterType { get; set; }
		[Ignore]
		public UnitOfMeasure UnitOfMeasure { get; set; }
	}
}
