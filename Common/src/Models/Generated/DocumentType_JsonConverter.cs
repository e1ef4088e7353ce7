/*
 * Reads a DocumentType from a JSON object: the same code, value, comment and sort-order fields
 * that Details reads, plus an Attachment list read through the serializer. Unmatched names
 * beginning with "UDF" are saved as strings, any other name is skipped, and the converter never
 * writes.
 */
namespace Common.Models.Generated
{
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class DocumentType_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(DocumentType));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var item = new DocumentType();
            string propertyName = string.Empty;
            // Properties are handled in whatever order they appear, and each iteration reads one
            // name and then exactly one value.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();
                switch (propertyName)
                {
                    case "CodeNumber":
                        item.CodeNumber = reader.ReadAsString();
                        break;

                    case "Comments":
                        item.Comments = reader.ReadAsString();
                        break;

                    case "CreatedDateTime":
                        // A null CreatedDateTime is stored as DateTime.MinValue.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;

                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "SortOrder":
                        item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Value":
                        item.Value = reader.ReadAsString();
                        break;

                    case "Attachment":
// Child Keys
                        reader.Read();
                        // The serializer returns null for a JSON null, leaving Attachment null
                        // rather than empty.
                        item.Attachment = serializer.Deserialize<List<Attachment>>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            // Only the start of the name is compared, so "UDFColor" and "UDF7"
                            // both qualify.
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skipping keeps the reader aligned; without it, the next Read would
                            // land inside the unknown value instead of on the next name.
                            reader.Skip();
                        }

                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Only the exact DocumentType type is claimed.
            return objectType == typeof(DocumentType);
        }

        public override bool CanWrite => false;
    }
}
