/*
 * Reads a ContractAttachment, which joins one Attachment to one Contract, from a single JSON
 * object. Each side can arrive as an id, as a full embedded object, or as both. The ids go
 * straight onto the instance, and the embedded objects are deserialized through the serializer.
 * Audit fields come from typed ReadAs calls. UDF-prefixed names are kept as strings, and other
 * names are skipped.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads ContractAttachment records from JSON. Only the exact ContractAttachment type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class ContractAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(ContractAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new ContractAttachment();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Attachment":
					// This Read moves onto the nested object's first token. Deserialize then
					// consumes the object up to its EndObject, so the next loop Read lands on the
					// following property name.
					reader.Read();
					returnValue.Attachment = serializer.Deserialize<Attachment>(reader);
					continue;
				case "AttachmentId":
					returnValue.AttachmentId = reader.ReadAsInt32();
					continue;
				case "Contract":
					reader.Read();
					returnValue.Contract = serializer.Deserialize<Contract>(reader);
					continue;
				case "ContractId":
					// AttachmentId and ContractId are nullable and are taken as sent. They are
					// never filled from the embedded Attachment or Contract.
					returnValue.ContractId = reader.ReadAsInt32();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastUpdatedDateTime":
					// A null LastUpdatedDateTime becomes DateTime.MinValue, while a null
					// DeletedDateTime stays null.
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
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
            // CanConvert matches only ContractAttachment itself. A derived type fails the equality
            // test and is left to other converters or the default handling.
            return objectType == typeof(ContractAttachment);
        }

        public override bool CanWrite => false;
    }
}
