/*
 * Builds a new CallAttachment from one JSON object by reading its properties in order and storing
 * each known one in the matching member. Nested Attachment and Call objects go back through the
 * serializer. Names starting with UDF are kept as strings, and any other name is skipped along
 * with its value.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads CallAttachment records from JSON. Only the exact CallAttachment type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class CallAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CallAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A JSON null, or any token other than an object, yields null and leaves the reader on
            // that token.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CallAttachment();
            var propertyName = string.Empty;
            // The loop stops at the object's EndObject, which is still the current token when the
            // method returns.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Attachment":
					reader.Read();
					returnValue.Attachment = serializer.Deserialize<Attachment>(reader);
					continue;
				case "AttachmentId":
					returnValue.AttachmentId = reader.ReadAsInt32();
					continue;
				case "Call":
					reader.Read();
					returnValue.Call = serializer.Deserialize<Call>(reader);
					continue;
				case "CallId":
					returnValue.CallId = reader.ReadAsInt32();
					continue;
				case "CreatedDateTime":
					// GetValueOrDefault turns a JSON null into DateTime.MinValue here and for
					// LastUpdatedDateTime, and into 0 or false for Id, IsDeleted and the user ids.
					// AttachmentId, CallId and DeletedDateTime keep a null.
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
						// Skip also passes over a nested object or array, so the next Read lands
						// on the following name.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(CallAttachment);
        }

        public override bool CanWrite => false;
    }
}
