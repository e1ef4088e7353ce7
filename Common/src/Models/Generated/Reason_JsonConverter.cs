/*
 * Reads a Reason from a JSON object in a single pass, assigning code, audit, default-duration and
 * default-task fields by name. The nested DefaultTask object is handed back to the serializer,
 * while DefaultTaskId is read as a plain number. The two are filled independently, and nothing
 * here checks that they agree.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads Reason records from JSON. Only the exact Reason type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class Reason_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Reason));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Reason();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "CodeCategory":
					returnValue.CodeCategory = reader.ReadAsString();
					continue;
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
				case "DefaultDuration":
					// ReadAsDouble keeps a null as null, so DefaultDuration stays unset when the
					// source sends null.
					returnValue.DefaultDuration = reader.ReadAsDouble();
					continue;
				case "DefaultTask":
					// Steps onto the DefaultTask value so the serializer reads it as a Task, using
					// whatever contract or converter it has for that type.
					reader.Read();
					returnValue.DefaultTask = serializer.Deserialize<Task>(reader);
					continue;
				case "DefaultTaskId":
					returnValue.DefaultTaskId = reader.ReadAsInt32();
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
				case "SortOrder":
					// SortOrder has no GetValueOrDefault, so a null sort order stays null while Id
					// and CreatedUserId fall back to 0.
					returnValue.SortOrder = reader.ReadAsInt32();
					continue;
				case "Value":
					returnValue.Value = reader.ReadAsString();
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						// ReadAsString reads the value as text. The key keeps the full property
						// name, prefix included.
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
            // Only Reason itself is claimed. Nested types such as Task rely on whatever the
            // serializer has for them.
            return objectType == typeof(Reason);
        }

        public override bool CanWrite => false;
    }
}
