/*
 * Reads a GeolocationSource from JSON by switching on each property name. Scalar fields are
 * assigned directly, and the Equipment, ShipTo and Site arrays are passed to the serializer as
 * lists. Unknown names are skipped, and UDF-prefixed ones are stored as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class GeolocationSource_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(GeolocationSource));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new GeolocationSource();
			string name = string.Empty;

			// The loop stops at the first non-property token, normally the closing brace, which
			// stays current for the caller. Properties may arrive in any order.
			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch(name = reader.Value.ToString())
				{
					case "CodeNumber":
						container.CodeNumber = reader.ReadAsString();
						break;

					case "CreatedDateTime":
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "DeletedDateTime":
						// Only DeletedDateTime keeps a JSON null; the other dates and ids fall
						// back to their defaults.
						container.DeletedDateTime = reader.ReadAsDateTime();
						break;

					case "Description":
						container.Description = reader.ReadAsString();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "LastUpdatedDateTime":
						container.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "LastUpdatedUserId":
						container.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Value":
						container.Value = reader.ReadAsString();
						break;

					case "Equipment":
						// Read moves onto each array before Deserialize reads it to its end. A
						// repeated property replaces the list instead of appending to it.
						reader.Read();
						container.Equipment =  serializer.Deserialize<List<Equipment>>(reader);
						break;

					case "ShipTo":
						reader.Read();
						container.ShipTo =  serializer.Deserialize<List<ShipTo>>(reader);
						break;

					case "Site":
						reader.Read();
						container.Site =  serializer.Deserialize<List<Site>>(reader);
						break;



					default:
						if (name.StartsWith("UDF")) {
							container.UserDefinedValuesFromServer[name] = reader.ReadAsString();
						} else {
							// Skip passes over the unknown property's entire value, so the next
							// Read lands on a name.
							reader.Skip();
						}
						break;
				}
			}
			return container;
#pragma warning restore 0219
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(GeolocationSource);
		}

		public override bool CanWrite => false;
	}


}
