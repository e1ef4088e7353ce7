/*
 * Reads a CustomerAttachment from JSON, filling its ids, audit fields and flags, and its nested
 * Attachment and Customer objects when they are present. Unlisted names beginning with "UDF" are
 * kept as strings and all others are skipped. CanWrite is false, so serialization does not go
 * through WriteJson.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    public class CustomerAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CustomerAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CustomerAttachment();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "AttachmentId":
					returnValue.AttachmentId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "CustomerId":
					returnValue.CustomerId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Id":
					// ReadAsInt32 moves onto the value itself, so no separate Read comes before
					// it. A null Id becomes 0.
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "Attachment":
					// Moves onto the value so it can be checked. A JSON null is assigned directly.
					// Otherwise the serializer reads the whole nested object and stops on its
					// EndObject, ready for the loop's next Read.
					reader.Read();
					returnValue.Attachment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Attachment>(reader);
					continue;
				case "Customer":
					reader.Read();
					returnValue.Customer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Customer>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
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
            // Only the exact type matches, so a subclass of CustomerAttachment is not handled by
            // this converter.
            return objectType == typeof(CustomerAttachment);
        }

        public override bool CanWrite => false;
    }
}
