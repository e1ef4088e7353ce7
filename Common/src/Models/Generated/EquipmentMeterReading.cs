/*
 * Records a numeric meter reading against a meter and, optionally, an order, serialized through
 * EquipmentMeterReading_JsonConverter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EquipmentMeterReading_JsonConverter))]
	public partial class EquipmentMeterReading : ModelEntity, IMeterReading, ISQLiteModel
	{
		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 250;

		/// <summary>
		/// Synchronous counterpart of the location reading's setup. It stores the given order id,
		/// which may be null, starts Reading at 0 so the required field has a value, and returns an
		/// already completed task.
		/// </summary>
		public System.Threading.Tasks.Task SetupDefaultValues(int? orderId)
		{
			OrderId = orderId;
			Reading = 0.00;
			return System.Threading.Tasks.Task.CompletedTask;
		}

		/// <summary>
		/// Left out of JSON, but still stored as a column.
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

		public DateTime? DateMeterRead { get; set; }

		public string Description { get; set; }

		[Required, ForeignKey]
		public int? MeterId { get; set; }

		[ForeignKey]
		public int? OrderId { get; set; }

		[Required]
		public double? Reading { get; set; }

		[Ignore]
		public Employee CreatedUser { get; set; }
		[Ignore]
		public EquipmentMeter EquipmentMeter { get; set; }
		[Ignore]
		public Order Order { get; set; }
	}
}
