/*
 * Reads a Details record from a JSON object property by property, with no nested records to
 * resolve. Known names become string, Int32, DateTime or Boolean values, names beginning with
 * "UDF" go to UserDefinedValuesFromServer, and unknown names are skipped. Writing is left to
 * default serialization because CanWrite is false.
 */
namespace Common.Models.Generated
{
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class Details_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Details));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only an object start is handled; any other starting token returns null without
            // moving the reader.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var item = new Details();
            string propertyName = string.Empty;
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
                        // A JSON null here becomes DateTime.MinValue rather than failing.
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
                        // SortOrder falls back to 0 when the JSON value is null.
                        item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Value":
                        item.Value = reader.ReadAsString();
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            // The value is taken as a string whatever its JSON type, so "UDF1":5
                            // stores "5".
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Unknown properties are ignored along with any nested value, so extra
                            // server fields do not break reading.
                            reader.Skip();
                        }

                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // Only the exact Details type matches, and derived types are not handled here.
            return objectType == typeof(Details);
        }

        public override bool CanWrite => false;
    }
}
