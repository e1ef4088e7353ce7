/*
 * Reads an EmployeeRegion, which pairs a user id with a region id, from a JSON object, together
 * with the Employee and Region objects it refers to. Scalars use typed reads with null mapped to
 * defaults, "UDF" names are kept as strings, and unknown names are skipped. Writing is left to
 * default serialization.
 */
namespace Common.Models.Generated
{
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class EmployeeRegion_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EmployeeRegion));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var item = new EmployeeRegion();
            string propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();
                switch (propertyName)
                {
                    case "CreatedDateTime":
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

                    case "RegionId":
                        // A null RegionId becomes 0, which reads the same as an explicit 0.
                        item.RegionId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "UserId":
                        item.UserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Employee":
// Child Keys
                        reader.Read();
                        // The nested Employee is read through the serializer, so if it carries its
                        // own EmployeeRegion list, the nesting continues as deep as the JSON goes.
                        item.Employee = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
                        break;

                    case "Region":
// Child Keys
                        reader.Read();
                        // Region and RegionId are set independently, and nothing here checks that
                        // they agree.
                        item.Region = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Region>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            // The value is stored as a string regardless of its JSON type, and a
                            // repeated name replaces the earlier value.
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip moves past the full value, so the following Read finds the next
                            // property name or the closing EndObject.
                            reader.Skip();
                        }

                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // This is an exact type match only.
            return objectType == typeof(EmployeeRegion);
        }

        public override bool CanWrite => false;
    }
}
