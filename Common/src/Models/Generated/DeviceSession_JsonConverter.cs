/*
 * Reads a DeviceSession from a JSON object, filling scalar fields with typed reads and reading its
 * Device and ServiceTech references through the serializer. Property order in the JSON does not
 * matter, since each name is matched as it arrives. Unmatched "UDF" names are kept as strings, and
 * any other unknown name is skipped. It only reads, because CanWrite is false.
 */
namespace Common.Models.Generated
{
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class DeviceSession_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(DeviceSession));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Returning null for a non-object token lets a JSON null session deserialize to
                // null.
                return null;
            }

            var item = new DeviceSession();
            string propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();
                switch (propertyName)
                {
                    case "CorrelationGroupId":
                        // GetValueOrDefault turns a null result from ReadAsGuid into Guid.Empty.
                        item.CorrelationGroupId = reader.ReadAsGuid().GetValueOrDefault();
                        break;

                    case "CreatedDateTime":
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;

                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "DeviceGUID":
                        item.DeviceGUID = reader.ReadAsGuid().GetValueOrDefault();
                        break;

                    case "DeviceSettings":
                        // DeviceSettings is kept as the raw string from the JSON and is not parsed
                        // here.
                        item.DeviceSettings = reader.ReadAsString();
                        break;

                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "ServiceTechId":
                        item.ServiceTechId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "TechUTCOffset":
                        // Unlike the other numeric fields, TechUTCOffset keeps a JSON null as
                        // null, because the nullable double is assigned without GetValueOrDefault.
                        item.TechUTCOffset = reader.ReadAsDouble();
                        break;

                    case "Device":
// Child Keys
                        reader.Read();
                        // The reader moves to the value first so a null token can be checked. A
                        // non-null object is read in full by the serializer, which leaves the
                        // reader on its closing token for the loop's next Read.
                        item.Device = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Device>(reader);
                        break;

                    case "ServiceTech":
// Child Keys
                        reader.Read();
                        item.ServiceTech = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ServiceTech>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }

                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(DeviceSession);
        }

        public override bool CanWrite => false;
    }
}
