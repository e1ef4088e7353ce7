/*
 * Builds a ShipToTaxCode from a JSON object one token at a time. Each known property name is
 * mapped to a typed read, and the nested ShipTo and TaxCode objects are handed back to the
 * serializer. Names starting with UDF are kept as strings, and other unknown names are skipped.
 * CanWrite is false, so writing uses Json.NET's default handling.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
	public class ShipToTaxCode_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(ShipToTaxCode));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Anything other than an object start, such as a JSON null, yields null without
			// reading further.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
			ShipToTaxCode retVal = new ShipToTaxCode();
			string propertyName = string.Empty;
			// Each pass reads one property name, and the loop ends on the EndObject token or when
			// Read returns false.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				string key = (propertyName = reader.Value.ToString());
				switch (key)
				{ 
					case "CreatedDateTime":
						// GetValueOrDefault turns a JSON null into the type default, so {"Id":
						// null} gives Id 0 and a null date gives DateTime.MinValue;
						// DeletedDateTime keeps null instead.
						retVal.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						retVal.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Id":
						retVal.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						retVal.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "LastUpdatedDateTime":
						retVal.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "LastUpdatedUserId":
						retVal.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "DeletedDateTime":
						retVal.DeletedDateTime = reader.ReadAsDateTime();
						break;
					case "ShipToId":
						retVal.ShipToId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "TaxCodeId":
						retVal.TaxCodeId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "ShipTo":
						reader.Read();
						// Read steps from the name onto the value, so the null test sees the value
						// token; otherwise the serializer reads the whole nested object through
						// whatever converter handles ShipTo.
						retVal.ShipTo = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ShipTo>(reader);
						break;
					case "TaxCode":
						reader.Read();
						retVal.TaxCode = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<TaxCode>(reader);
						break;
					default:
						if (propertyName.StartsWith("UDF")) 
						{
						   retVal.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						}
						else 
						{
							reader.Skip();
						}
						break;
				}
			}
			return retVal;
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ShipToTaxCode);
		}

		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
