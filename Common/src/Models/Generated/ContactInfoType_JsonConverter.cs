/*
 * Reads a ContactInfoType from one JSON object, matching each property name exactly and assigning
 * it straight onto a freshly created instance. Every known field here is a scalar read with the
 * reader's typed ReadAs calls. UDF-prefixed names are stored as strings, and all other names are
 * skipped. The returned object carries only the fields that appeared in the JSON. The other fields
 * keep whatever the ContactInfoType constructor set.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads ContactInfoType records from JSON. Only the exact ContactInfoType type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class ContactInfoType_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(ContactInfoType));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A JSON null, an array or a primitive in place of the object gives a null
            // ContactInfoType.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new ContactInfoType();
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
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "Id":
					// Id, CreatedUserId and LastUpdatedUserId are non-nullable here, so
					// {"Id":null} becomes 0 instead of failing.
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
					// SortOrder stays nullable, so a null in the JSON stays null instead of
					// becoming 0.
					returnValue.SortOrder = reader.ReadAsInt32();
					continue;
				case "Value":
					returnValue.Value = reader.ReadAsString();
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
            // The equality test is exact, so a subclass of ContactInfoType is not matched by this
            // converter.
            return objectType == typeof(ContactInfoType);
        }

        public override bool CanWrite => false;
    }
}
