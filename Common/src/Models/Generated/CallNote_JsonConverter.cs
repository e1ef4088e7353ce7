/*
 * Maps one JSON object onto a newly created CallNote, member by member, in the order the
 * properties arrive. The nested Attachment, CallLine, CreatedUser and NoteType objects are read by
 * the serializer, so any converter registered for CallLine also applies to the note's nested line.
 * Names beginning with UDF are saved as strings, and anything else is skipped.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads CallNote records from JSON. Only the exact CallNote type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class CallNote_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CallNote));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // existingValue is never read: the result is always a new CallNote, or null when the
            // value is not a JSON object.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CallNote();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Attachment":
					// This Read moves from the property name onto the nested value, so Deserialize
					// starts at its StartObject or at a null.
					reader.Read();
					returnValue.Attachment = serializer.Deserialize<Attachment>(reader);
					continue;
				case "AttachmentId":
					returnValue.AttachmentId = reader.ReadAsInt32();
					continue;
				case "CallLine":
					reader.Read();
					returnValue.CallLine = serializer.Deserialize<CallLine>(reader);
					continue;
				case "CallLineId":
					returnValue.CallLineId = reader.ReadAsInt32();
					continue;
				case "Contents":
					returnValue.Contents = reader.ReadAsString();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUser":
					reader.Read();
					// CreatedUser is an Employee object, separate from the CreatedUserId number
					// read just below.
					returnValue.CreatedUser = serializer.Deserialize<Employee>(reader);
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
					// IsDeleted uses GetValueOrDefault, so a JSON null reads as false, while
					// DeletedDateTime above keeps a null.
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "NoteType":
					reader.Read();
					returnValue.NoteType = serializer.Deserialize<NoteType>(reader);
					continue;
				case "NoteTypeId":
					returnValue.NoteTypeId = reader.ReadAsInt32();
					continue;
				case "OrderId":
					returnValue.OrderId = reader.ReadAsInt32();
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						// For a name like UDF1, the value is stored as a string under that name.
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
            return objectType == typeof(CallNote);
        }

        public override bool CanWrite => false;
    }
}
