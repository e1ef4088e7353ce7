/*
 * Maps a JSON object onto a new ShipTo one property at a time. Scalar fields use the reader's
 * typed ReadAs calls, while single related objects and related lists are deserialized through the
 * serializer. Keys beginning with UDF land in UserDefinedValuesFromServer. The reader only moves
 * forward, so properties can come in any order, and a repeated name overwrites the earlier value.
 * Names with no case and no UDF prefix are skipped together with any nested value. CanWrite is
 * false, so output uses default serialization and WriteJson is not called.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
	public class ShipTo_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(ShipTo));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A token other than StartObject, for example JSON null, returns null and reads
			// nothing further.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
			ShipTo retVal = new ShipTo();
			string propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				// key and propertyName hold the same name; the default branch tests propertyName.
				string key = (propertyName = reader.Value.ToString());
				switch (key)
				{ 
					case "Address1":
						retVal.Address1 = reader.ReadAsString();
						break;
					case "Address2":
						retVal.Address2 = reader.ReadAsString();
						break;
					case "Address3":
						retVal.Address3 = reader.ReadAsString();
						break;
					case "Attention":
						retVal.Attention = reader.ReadAsString();
						break;
					case "City":
						retVal.City = reader.ReadAsString();
						break;
					case "Confidence":
						// Fields read without GetValueOrDefault, like Confidence, keep a JSON null
						// as null, while CustomerId and similar fields collapse null to 0.
						retVal.Confidence = reader.ReadAsInt32();
						break;
					case "Country":
						retVal.Country = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						retVal.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						retVal.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "CustomerId":
						retVal.CustomerId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "DefaultSalespersonId":
						retVal.DefaultSalespersonId = reader.ReadAsInt32();
						break;
					case "DefaultWarehouseId":
						retVal.DefaultWarehouseId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Email":
						retVal.Email = reader.ReadAsString();
						break;
					case "Ext":
						retVal.Ext = reader.ReadAsString();
						break;
					case "ExternalId":
						retVal.ExternalId = reader.ReadAsString();
						break;
					case "ExternalNumber":
						retVal.ExternalNumber = reader.ReadAsString();
						break;
					case "Fax":
						retVal.Fax = reader.ReadAsString();
						break;
					case "GeocodedDateTime":
						retVal.GeocodedDateTime = reader.ReadAsDateTime();
						break;
					case "GeolocationConfirmed":
						retVal.GeolocationConfirmed = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "GeolocationSourceId":
						retVal.GeolocationSourceId = reader.ReadAsInt32();
						break;
					case "Id":
						retVal.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						retVal.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "LanguageId":
						retVal.LanguageId = reader.ReadAsInt32();
						break;
					case "LastIntegratedDateTime":
						retVal.LastIntegratedDateTime = reader.ReadAsDateTime();
						break;
					case "Latitude":
						// Latitude and Longitude stay null when the JSON holds null, rather than
						// becoming 0.
						retVal.Latitude = reader.ReadAsDouble();
						break;
					case "Longitude":
						retVal.Longitude = reader.ReadAsDouble();
						break;
					case "Notes":
						retVal.Notes = reader.ReadAsString();
						break;
					case "Phone":
						retVal.Phone = reader.ReadAsString();
						break;
					case "PostalCode":
						retVal.PostalCode = reader.ReadAsString();
						break;
					case "Region":
						retVal.Region = reader.ReadAsString();
						break;
					case "ShipToName":
						retVal.ShipToName = reader.ReadAsString();
						break;
					case "ShipToNumber":
						retVal.ShipToNumber = reader.ReadAsString();
						break;
					case "ShipToRegionId":
						retVal.ShipToRegionId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "ShipViaId":
						retVal.ShipViaId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SubRegion":
						retVal.SubRegion = reader.ReadAsString();
						break;
					case "TaxScheduleId":
						retVal.TaxScheduleId = reader.ReadAsInt32();
						break;
					case "TimeZoneId":
						retVal.TimeZoneId = reader.ReadAsInt32();
						break;
					case "VistaSMCo":
						retVal.VistaSMCo = reader.ReadAsByte();
						break;
					case "Customer":
						// Read moves from the property name onto the value, so the null test sees
						// the value token; on a StartObject, Deserialize consumes the whole nested
						// object.
						reader.Read();
						retVal.Customer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Customer>(reader);
						break;
					case "DefaultWarehouse":
						reader.Read();
						retVal.DefaultWarehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
						break;
					case "GeolocationSource":
						reader.Read();
						retVal.GeolocationSource = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<GeolocationSource>(reader);
						break;
					case "ShipToRegion":
						reader.Read();
						retVal.ShipToRegion = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Region>(reader);
						break;
					case "ShipVia":
						reader.Read();
						retVal.ShipVia = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ShipVia>(reader);
						break;
					case "Contract":
						reader.Read();
						// Lists get no null check: whatever token follows the name is passed
						// straight to the serializer.
						retVal.Contract = serializer.Deserialize<List<Contract>>(reader);
						break;
					case "CustomerContact":
						reader.Read();
						retVal.CustomerContact = serializer.Deserialize<List<CustomerContact>>(reader);
						break;
					case "DefaultOnCustomer":
						reader.Read();
						retVal.DefaultOnCustomer = serializer.Deserialize<List<Customer>>(reader);
						break;
					case "ShipToTaxCode":
						reader.Read();
						retVal.ShipToTaxCode = serializer.Deserialize<List<ShipToTaxCode>>(reader);
						break;
					case "Site":
						reader.Read();
						retVal.Site = serializer.Deserialize<List<Site>>(reader);
						break;
					default:
						// The UDF test is case-sensitive, so UDF7 is stored and udf7 is skipped.
						// ReadAsString stores the value as text, so a JSON 12 becomes "12".
						if (propertyName.StartsWith("UDF")) 
						{
						   retVal.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						}
						else 
						{
							// Skip on a PropertyName token moves past its whole value, including
							// nested objects or arrays, so the next loop Read lands on the
							// following name.
							reader.Skip();
						}
						break;
				}
			}
			return retVal;
		}

		public override bool CanConvert(Type objectType)
		{
			// Only the exact ShipTo type matches; types derived from it are not claimed by this
			// converter.
			return objectType == typeof(ShipTo);
		}

		public override bool CanWrite
		{
			// Returning false makes Json.NET serialize ShipTo with its default contract instead of
			// calling WriteJson.
			get { return false; }
		}
	}
}
