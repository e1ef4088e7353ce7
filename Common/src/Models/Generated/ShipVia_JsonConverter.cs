/*
 * Reads a ShipVia from JSON. Scalar fields are filled with the reader's typed reads, and the
 * ShipTo and Vendor lists are filled through the serializer, which can route each element to its
 * own converter. UDF-prefixed names go into UserDefinedValuesFromServer as strings, and any other
 * unlisted name is skipped.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
	public class ShipVia_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(ShipVia));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// JSON null or any other non-object token gives null.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
			ShipVia retVal = new ShipVia();
			string propertyName = string.Empty;
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				string key = (propertyName = reader.Value.ToString());
				switch (key)
				{ 
					case "CodeNumber":
						retVal.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						retVal.Comments = reader.ReadAsString();
						break;
					case "CreatedDateTime":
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
					case "SortOrder":
						// A null SortOrder becomes 0 through GetValueOrDefault; an absent one
						// keeps whatever new ShipVia() set.
						retVal.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Value":
						retVal.Value = reader.ReadAsString();
						break;
					case "ShipTo":
						// Read steps onto the array token, so Deserialize consumes the whole list
						// and leaves the reader on its closing token.
						reader.Read();
						retVal.ShipTo = serializer.Deserialize<List<ShipTo>>(reader);
						break;
					case "Vendor":
						reader.Read();
						retVal.Vendor = serializer.Deserialize<List<Vendor>>(reader);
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
			return objectType == typeof(ShipVia);
		}

		public override bool CanWrite
		{
			// Serialization falls back to Json.NET's default handling because this returns false.
			get { return false; }
		}
	}
}
