/*
 * Builds a Site from a JSON object, reading each property straight off a Newtonsoft JsonReader
 * instead of using reflection-based binding. The same loop covers flags, ids, dates, coordinates
 * and text fields. It deserializes six single related objects, among them two separate Customer
 * references, and six child collections. Property names that begin with UDF are kept as text in
 * UserDefinedValuesFromServer, and all other unknown names are skipped. Because CanWrite is false,
 * output goes through the serializer's default handling.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	using Common.Extensions;

	public class Site_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( Site ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new Site();
			var currentPropertyName = string.Empty;
			while( reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName )
			{
				switch( currentPropertyName = reader.Value.ToString() )
				{
					case "AllowAutoSchedule":
						// Every boolean here uses GetValueOrDefault, so a JSON null or false both
						// give false.
						item.AllowAutoSchedule = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "AllowSitePurge":
						item.AllowSitePurge = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "BillingCycle":
						// BillingCycle, like Confidence and the other nullable ids below, keeps a
						// JSON null as null instead of turning it into 0.
						item.BillingCycle = reader.ReadAsInt32();
						break;
					case "ChargeCrossShips":
						item.ChargeCrossShips = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "Confidence":
						item.Confidence = reader.ReadAsInt32();
						break;
					case "CreatedDateTime":
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "CreditHoldOverride":
						item.CreditHoldOverride = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "ExternalId":
						item.ExternalId = reader.ReadAsString();
						break;
					case "ExternalNumber":
						item.ExternalNumber = reader.ReadAsString();
						break;
					case "ExternalPaymentNumber":
						item.ExternalPaymentNumber = reader.ReadAsString();
						break;
					case "GeocodedDateTime":
						// GeocodedDateTime, LastIntegratedDateTime and
						// LastScheduledServiceDateTime stay nullable. SiteStartDate and
						// CreatedDateTime turn a JSON null into default(DateTime).
						item.GeocodedDateTime = reader.ReadAsDateTime();
						break;
					case "GeolocationConfirmed":
						item.GeolocationConfirmed = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "GeolocationSourceId":
						item.GeolocationSourceId = reader.ReadAsInt32();
						break;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsActive":
						item.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "IsJobSite":
						item.IsJobSite = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "LastIntegratedDateTime":
						item.LastIntegratedDateTime = reader.ReadAsDateTime();
						break;
					case "LastScheduledServiceDateTime":
						item.LastScheduledServiceDateTime = reader.ReadAsDateTime();
						break;
					case "Latitude":
						// Coordinates, Mileage and TravelTime are read as doubles, and a JSON null
						// gives 0.0.
						item.Latitude = reader.ReadAsDouble().GetValueOrDefault();
						break;
					case "Longitude":
						item.Longitude = reader.ReadAsDouble().GetValueOrDefault();
						break;
					case "Mileage":
						item.Mileage = reader.ReadAsDouble().GetValueOrDefault();
						break;
					case "MonthsToFirstService":
						item.MonthsToFirstService = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Notes":
						item.Notes = reader.ReadAsString();
						break;
					case "OnHold":
						item.OnHold = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "OwningCustomerId":
						item.OwningCustomerId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "PhoneIncrement":
						item.PhoneIncrement = reader.ReadAsInt32();
						break;
					case "PreferredTechId":
						item.PreferredTechId = reader.ReadAsInt32();
						break;
					case "SACId":
						item.SACId = reader.ReadAsInt32();
						break;
					case "ServiceCycleId":
						item.ServiceCycleId = reader.ReadAsInt32();
						break;
					case "ServiceProvider":
						item.ServiceProvider = reader.ReadAsString();
						break;
					case "ServiceTypeId":
						item.ServiceTypeId = reader.ReadAsInt32();
						break;
					case "ShipToId":
						item.ShipToId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SiteName":
						item.SiteName = reader.ReadAsString();
						break;
					case "SiteNumber":
						item.SiteNumber = reader.ReadAsString();
						break;
					case "SiteStartDate":
						item.SiteStartDate = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "SoldThruCustomerId":
						item.SoldThruCustomerId = reader.ReadAsInt32();
						break;
					case "TaxLabor":
						item.TaxLabor = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "TaxParts":
						item.TaxParts = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "TelephoneSupport":
						item.TelephoneSupport = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "TermsId":
						item.TermsId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "TravelTime":
						item.TravelTime = reader.ReadAsDouble().GetValueOrDefault();
						break;
					case "VistaJCCo":
						// VistaJCCo keeps a null value, whereas in SMCostType VistaSMCo is
						// collapsed to 0.
						item.VistaJCCo = reader.ReadAsByte();
						break;
					case "VistaSMCo":
						item.VistaSMCo = reader.ReadAsByte();
						break;
					case "GeolocationSource":
						reader.Read();
						item.GeolocationSource = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<GeolocationSource>( reader );
						break;
					case "OwningCustomer":
						reader.Read();
						// OwningCustomer and SoldThruCustomer are both Customer objects. Each is
						// read independently into its own property, matching the separate
						// OwningCustomerId and SoldThruCustomerId fields above.
						item.OwningCustomer = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Customer>( reader );
						break;
					case "PreferredTech":
						reader.Read();
						item.PreferredTech = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<ServiceTech>( reader );
						break;
					case "ShipTo":
						reader.Read();
						item.ShipTo = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<ShipTo>( reader );
						break;
					case "SoldThruCustomer":
						reader.Read();
						item.SoldThruCustomer = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Customer>( reader );
						break;
					case "Terms":
						reader.Read();
						item.Terms = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Terms>( reader );
						break;
					case "Contract":
						reader.Read();
						// No null check is made before the list deserializations. The serializer
						// reads the whole array and leaves the reader on its EndArray, so the
						// loop's next Read reaches the next property.
						item.Contract = serializer.Deserialize<System.Collections.Generic.List<Contract>>( reader );
						break;
					case "DefaultOnCustomer":
						reader.Read();
						item.DefaultOnCustomer = serializer.Deserialize<System.Collections.Generic.List<Customer>>( reader );
						break;
					case "Equipment":
						reader.Read();
						item.Equipment = serializer.Deserialize<System.Collections.Generic.List<Equipment>>( reader );
						break;
					case "Order":
						reader.Read();
						item.Order = serializer.Deserialize<System.Collections.Generic.List<Order>>( reader );
						break;
					case "SiteAttachment":
						reader.Read();
						// Each SiteAttachment and SiteDetails element is built by the serializer,
						// using whatever converter it holds for that element type.
						item.SiteAttachment = serializer.Deserialize<System.Collections.Generic.List<SiteAttachment>>( reader );
						break;
					case "SiteDetails":
						reader.Read();
						item.SiteDetails = serializer.Deserialize<System.Collections.Generic.List<SiteDetails>>( reader );
						break;
					default:
						if( currentPropertyName.StartsWith( "UDF" ) )
						{
							// Only names starting with exactly "UDF" (case-sensitive) land here,
							// keyed by the full property name. A repeated name assigns the same
							// key again.
							item.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Unrecognised properties, including misspelt or differently cased
							// known ones such as "siteName", are skipped along with any nested
							// content.
							reader.Skip();
						}
						break;
				}
			}
			// Properties absent from the JSON keep whatever values a new Site starts with.
			return item;
		}
		public override bool CanConvert( System.Type objectType )
		{
			return objectType == typeof( Site );
		}
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
