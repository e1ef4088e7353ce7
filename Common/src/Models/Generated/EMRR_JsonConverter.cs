/*
 * Reads an EMRR record from a JSON object. It mixes non-nullable ids and flags with nullable
 * resource, category, revenue-code and unit ids, plus four single related objects read through the
 * serializer. Each property is matched by name as it arrives; "UDF" names are kept as strings, and
 * any other unknown name is skipped. WriteJson is not called by the serializer because CanWrite is
 * false.
 */
namespace Common.Models.Generated
{
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class EMRR_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EMRR));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var item = new EMRR();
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

                    case "ResourceCategoryId":
                        // These four ids take the nullable read result as is, so a JSON null
                        // leaves no value rather than 0, unlike Id and CreatedUserId.
                        item.ResourceCategoryId = reader.ReadAsInt32();
                        break;

                    case "ResourceId":
                        item.ResourceId = reader.ReadAsInt32();
                        break;

                    case "RevenueCodeId":
                        item.RevenueCodeId = reader.ReadAsInt32();
                        break;

                    case "UnitOfMeasureId":
                        item.UnitOfMeasureId = reader.ReadAsInt32();
                        break;

                    case "VistaEMCo":
                        // ReadAsByte's nullable result is reduced with GetValueOrDefault, so a
                        // null result becomes 0.
                        item.VistaEMCo = reader.ReadAsByte().GetValueOrDefault();
                        break;

                    case "VistaEMGroup":
                        item.VistaEMGroup = reader.ReadAsByte().GetValueOrDefault();
                        break;

                    case "Resource":
// Child Keys
                        reader.Read();
                        // After the Read, the reader sits on the value. A null leaves Resource
                        // null; otherwise the serializer reads the object and stops on its closing
                        // brace.
                        item.Resource = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Resource>(reader);
                        break;

                    case "ResourceCategory":
// Child Keys
                        reader.Read();
                        item.ResourceCategory = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ResourceCategory>(reader);
                        break;

                    case "RevenueCode":
// Child Keys
                        reader.Read();
                        item.RevenueCode = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<RevenueCode>(reader);
                        break;

                    case "UnitOfMeasure":
// Child Keys
                        reader.Read();
                        // The UnitOfMeasure object is independent of UnitOfMeasureId, and each is
                        // set only from its own property.
                        item.UnitOfMeasure = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UnitOfMeasure>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            // Values are read with ReadAsString, so "UDF2":7 is stored as the
                            // string "7".
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }

                        break;
                }
            }

            // The returned record holds whatever properties appeared, and fields absent from the
            // JSON keep their initial values.
            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(EMRR);
        }

        public override bool CanWrite => false;
    }
}
