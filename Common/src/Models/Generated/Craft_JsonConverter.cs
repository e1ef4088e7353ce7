/*
 * Reads a Craft from a JSON object, setting scalar fields from the values that follow their names.
 * The LaborClass, OrderLine and ServiceTech arrays are handed to the serializer and come back as
 * lists. Properties prefixed "UDF" are kept as strings in UserDefinedValuesFromServer, and other
 * unknown names are skipped. Writing is left to the serializer, since CanWrite is false.
 */
using System;
using Newtonsoft.Json;
using Common.Extensions;

using System.Collections.Generic;

namespace Common.Models.Generated
{
    public class Craft_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Craft));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Craft();
            var propertyName = string.Empty;
            // The ReadAsX calls move onto the value themselves, so after each case the next Read
            // lands on the following name or on EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "CodeNumber":
					returnValue.CodeNumber = reader.ReadAsString();
					continue;
				case "Comments":
					returnValue.Comments = reader.ReadAsString();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "SortOrder":
					returnValue.SortOrder = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Value":
					returnValue.Value = reader.ReadAsString();
					continue;
				case "VistaPRCo":
					returnValue.VistaPRCo = (byte?)reader.ReadAsByte().GetValueOrDefault();
					continue;
				case "LaborClass":
					// Deserialize starts at the current token, so this Read moves from the
					// property name onto the start of the array. A JSON null there yields a null
					// list.
					reader.Read();
					returnValue.LaborClass = serializer.Deserialize<List<LaborClass>>(reader);
					continue;
				case "OrderLine":
					reader.Read();
					returnValue.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
					continue;
				case "ServiceTech":
					reader.Read();
					returnValue.ServiceTech = serializer.Deserialize<List<ServiceTech>>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip consumes the whole value, including nested objects or arrays, so an
						// unknown property cannot leave the reader partway through a value.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(Craft);
        }

        public override bool CanWrite => false;
    }
}
