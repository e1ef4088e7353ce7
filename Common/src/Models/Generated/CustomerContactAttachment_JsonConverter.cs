/*
 * Maps a JSON object onto a CustomerContactAttachment one property at a time, deserializing the
 * Attachment and CustomerContact references as nested objects. Scalar ids, the creation stamp and
 * IsDeleted are read straight from their values. Names starting with "UDF" are stored as strings,
 * and everything else is skipped. CanWrite is false, so this converter is used only for reading.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    public class CustomerContactAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CustomerContactAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CustomerContactAttachment();
            var propertyName = string.Empty;
            // The loop relies on the reader being on StartObject when the method is entered. Each
            // pass consumes one name and its whole value.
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
				case "CustomerContactId":
					returnValue.CustomerContactId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					// A missing IsDeleted keeps whatever value the new object starts with, while
					// an explicit null sets it to false.
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "Attachment":
					reader.Read();
					returnValue.Attachment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Attachment>(reader);
					continue;
				case "CustomerContact":
					// Checking for Null first means a "CustomerContact": null entry is set to null
					// without calling the serializer.
					reader.Read();
					returnValue.CustomerContact = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<CustomerContact>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip also consumes nested values, so an unknown "Extra": {"a": [1]} is
						// passed over whole.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(CustomerContactAttachment);
        }

        public override bool CanWrite => false;
    }
}
