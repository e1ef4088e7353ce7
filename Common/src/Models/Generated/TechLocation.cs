/*
 * TechLocation holds a latitude and longitude with a postal address, event id and value, and links
 * to a service tech, appointment, order and tech-event type. SQLite-net stores its scalar
 * properties, including those in the JsonIgnore region, and Json.NET serializes it through
 * TechLocation_JsonConverter. ServiceTechId is the only [Required] field, so a row validates with
 * every other field null. The setters only skip equal values. They never check the address length
 * constants or refresh the [Ignore] navigation objects.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Common.Services;
using System.Web;
using SQLite;

namespace Common.Models.Generated
{	
	[JsonConverter(typeof(TechLocation_JsonConverter))]
	public partial class TechLocation : ModelEntity
	{

		#region Table Constants

			/// <summary>
			/// Address limits differ by line: Address1 allows 200 characters while Address2 and
			/// Address3 allow 100, and no setter checks any of them.
			/// </summary>
			[JsonIgnore]
			public const int ADDRESS1_MAXLENGTH = 200;
			[JsonIgnore]
			public const int ADDRESS2_MAXLENGTH = 100;
			[JsonIgnore]
			public const int ADDRESS3_MAXLENGTH = 100;
			[JsonIgnore]
			public const int CITY_MAXLENGTH = 50;
			[JsonIgnore]
			public const int COUNTRY_MAXLENGTH = 50;
			[JsonIgnore]
			public const int EVENTVALUE_MAXLENGTH = 250;
			[JsonIgnore]
			public const int POSTALCO_MAXLENGTH = 50;
			[JsonIgnore]
			public const int REGION_MAXLENGTH = 50;
			[JsonIgnore]
			public const int SUBREGION_MAXLENGTH = 50;

		#endregion

		#region JsonIgnore Properties

			/// <summary>
			/// IsReadyToSend sits in this region but has no [JsonIgnore], so unlike the properties
			/// after it, the JSON attributes do not exclude it; it is a SQLite column like the
			/// rest.
			/// </summary>
			public bool IsReadyToSend { get; set; }

			[JsonIgnore]
			public string IconPath { get; set; }

			[JsonIgnore]
			public string IconColor { get; set; }

			[JsonIgnore]
			public string ServiceTechName { get; set; }

			[JsonIgnore]
			public string EventName { get; set; }

			[JsonIgnore]
			public MapEventType EventType { get; set; }

			/// <summary>
			/// LoggedLocationDateTime is nullable and separate from MobileCreatedDateTime and
			/// CreatedDateTime; none of them is set from another here.
			/// </summary>
			[JsonIgnore]
			public DateTime? LoggedLocationDateTime { get; set; }

		#endregion

		#region ModelEntity Properties

			/// <summary>
			/// Id is the SQLite primary key; the other overrides have no logic.
			/// </summary>
			[SQLite.PrimaryKey]
			public override int Id { get; set; }
			
			public override DateTime CreatedDateTime { get; set; }
			
			public override int CreatedUserId { get; set; }
			
			public override DateTime LastUpdatedDateTime { get; set; }
			
			public override int LastUpdatedUserId { get; set; }
			
			public override DateTime? DeletedDateTime { get; set; }
			
			public override bool IsDeleted { get; set; }
			

		#endregion

		#region Entity Properties

			public string Address1
			{
				get { return _address1; }
				set
				{
					if (_address1 == value)
						return;

					_address1 = value;
				}
			}
			private string _address1;

			public string Address2
			{
				get { return _address2; }
				set
				{
					if (_address2 == value)
						return;

					_address2 = value;
				}
			}
			private string _address2;

			public string Address3
			{
				get { return _address3; }
				set
				{
					if (_address3 == value)
						return;

					_address3 = value;
				}
			}
			private string _address3;

			[ForeignKey]
			public int? AppointmentId
			{
				get { return _appointmentId; }
				set
				{
					if (_appointmentId == value)
						return;

					_appointmentId = value;
				}
			}
			private int? _appointmentId;

			public string City
			{
				get { return _city; }
				set
				{
					if (_city == value)
						return;

					_city = value;
				}
			}
			private string _city;

			public string Country
			{
				get { return _country; }
				set
				{
					if (_country == value)
						return;

					_country = value;
				}
			}
			private string _country;

			[ForeignKey]
			public int? EventId
			{
				get { return _eventId; }
				set
				{
					if (_eventId == value)
						return;

					_eventId = value;
				}
			}
			private int? _eventId;

			public string EventValue
			{
				get { return _eventValue; }
				set
				{
					if (_eventValue == value)
						return;

					_eventValue = value;
				}
			}
			private string _eventValue;

			/// <summary>
			/// Latitude and Longitude accept any double or null; nothing here limits them to the
			/// -90 to 90 and -180 to 180 degree ranges.
			/// </summary>
			public double? Latitude { get; set; } 
			
			public double? Longitude { get; set; } 
			
			public DateTime? MobileCreatedDateTime { get; set; } 
			
			public DateTime? MobileUpdatedDateTime { get; set; } 
			
			[ForeignKey]
			public int? OrderId
			{
				get { return _orderId; }
				set
				{
					if (_orderId == value)
						return;

					_orderId = value;
				}
			}
			private int? _orderId;

			public string PostalCo
			{
				get { return _postalCo; }
				set
				{
					if (_postalCo == value)
						return;

					_postalCo = value;
				}
			}
			private string _postalCo;

			public string Region
			{
				get { return _region; }
				set
				{
					if (_region == value)
						return;

					_region = value;
				}
			}
			private string _region;

			/// <summary>
			/// int? lets a new row start without a tech, but [Required] makes validation fail until
			/// one is set. Like the other keys, it does not refresh the ServiceTech object.
			/// </summary>
			[Required]
			[ForeignKey]
			public int? ServiceTechId
			{
				get { return _serviceTechId; }
				set
				{
					if (_serviceTechId == value)
						return;

					_serviceTechId = value;
				}
			}
			private int? _serviceTechId;

			public string SubRegion
			{
				get { return _subRegion; }
				set
				{
					if (_subRegion == value)
						return;

					_subRegion = value;
				}
			}
			private string _subRegion;

			[ForeignKey]
			public int? TechEventTypeId
			{
				get { return _techEventTypeId; }
				set
				{
					if (_techEventTypeId == value)
						return;

					_techEventTypeId = value;
				}
			}
			private int? _techEventTypeId;

		#endregion

		#region Navigation Properties

			[Ignore]
			public Appointment Appointment { get; set; }

			[Ignore]
			public Order Order { get; set; }

			[Ignore]
			public ServiceTech ServiceTech { get; set; }

			[Ignore]
			public TechEventType TechEventType { get; set; }

		#endregion

	}
}
