/*
 * Records a meter reading taken at a map position, serialized through
 * EquipmentMeterLocationReading_JsonConverter. SetupDefaultValues fills in the position from the
 * device.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SQLite;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Common.Helpers;
using Xamarin.Essentials;

namespace Common.Models.Generated
{
	[JsonConverter(typeof(EquipmentMeterLocationReading_JsonConverter))]
	public partial class EquipmentMeterLocationReading : ModelEntity, IMeterReading, ISQLiteModel
	{
		[JsonIgnore]
		public const int DESCRIPTION_MAXLENGTH = 250;
		/// <summary>
		/// Awaits one best-accuracy position from LocationHelper.Instance. If no position comes
		/// back, the null-conditional reads set Latitude, Longitude and Altitude to null. Altitude
		/// can also be null on its own when a position is returned.
		/// </summary>
		public async System.Threading.Tasks.Task SetupDefaultValues(int? orderId)
		{
			var geolocation = await LocationHelper.Instance.GetPosition(GeolocationAccuracy.Best);
			Latitude = geolocation?.Latitude;
			Longitude = geolocation?.Longitude;
			Altitude = geolocation?.Altitude;
		}

		[PrimaryKey]
		public override int Id { get; set; }

		public override DateTime CreatedDateTime { get; set; }

		public override int CreatedUserId { get; set; }

		public override DateTime LastUpdatedDateTime { get; set; }

		public override int LastUpdatedUserId { get; set; }

		public override DateTime? DeletedDateTime { get; set; }

		public override bool IsDeleted { get; set; }

		public double? Altitude { get; set; }

		public DateTime? DateMeterRead { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// [Required] on double? fails only for null, so a position at latitude 0, longitude 0
		/// still passes.
		/// </summary>
		[Required]
		public double? Latitude { get; set; }

		[Required]
		public double? Longitude { get; set; }

		[Required, ForeignKey]
		public int? MeterId { get; set; }

		[Ignore]
		public Employee CreatedUser { get; set; }
		[Ignore]
		public EquipmentMeter EquipmentMeter { get; set; }
	}
}
