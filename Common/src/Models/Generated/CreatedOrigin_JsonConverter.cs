/*
 * Turns a JSON object into a CreatedOrigin. Known scalar names are read in place, and the Call and
 * Order arrays are deserialized as lists through the serializer. Names prefixed "UDF" are stored
 * as strings, and anything else is skipped. Writing never comes through here, because CanWrite is
 * false.
 */
using System;
using Newtonsoft.Json;

using System.Collections.Generic;

namespace Common.Models.Generated
{
    public class CreatedOrigin_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CreatedOrigin));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CreatedOrigin();
            var propertyName = string.Empty;
            // If the input ends before EndObject, Read returns false and the partly filled object
            // is still returned.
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
					// GetValueOrDefault turns a JSON null into default(DateTime), whereas a
					// missing property leaves the field untouched.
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
				case "Call":
					// The serializer reads from the current token, so the reader must first move
					// from the name onto the array.
					reader.Read();
					returnValue.Call = serializer.Deserialize<List<Call>>(reader);
					continue;
				case "Order":
					reader.Read();
					returnValue.Order = serializer.Deserialize<List<Order>>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						// ReadAsString returns the value as text, so a numeric UDF such as 5 is
						// stored as "5".
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(CreatedOrigin);
        }

        public override bool CanWrite => false;
    }
}
