/*
 * Fills a CustomerType from a JSON object, reading the code, comment, value and audit fields as
 * they appear. Properties prefixed "UDF" are kept as strings, and other names are skipped. Only
 * deserialization goes through here, because CanWrite is false.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    public class CustomerType_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CustomerType));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CustomerType();
            var propertyName = string.Empty;
            // Each value has already been consumed by its case, so Read moves to either another
            // name or the object's EndObject, and EndObject stops the loop.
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
					// ReadAsInt32 accepts an integer or a numeric string. A JSON null gives 0 here
					// through GetValueOrDefault.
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
				default:
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip keeps the reader aligned: afterwards it sits on the value's last
						// token, so the next Read finds the next name.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(CustomerType);
        }

        public override bool CanWrite => false;
    }
}
