/*
 * Reads a Device from a JSON object, assigning string, Int32, Guid and Boolean fields by name and
 * reading its DeviceSession list through the serializer. Unmatched names beginning with "UDF" are
 * stored as strings in UserDefinedValuesFromServer, and other unknown names are skipped with their
 * values. Serialization is not handled here: CanWrite is false, so the serializer never calls
 * WriteJson.
 */
namespace Common.Models.Generated
{
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class Device_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Device));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var item = new Device();
            string propertyName = string.Empty;
            // The condition stops at the first token that is not a property name, normally the
            // EndObject of this device.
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

                    case "DeviceGUID":
                        // DeviceGUID becomes Guid.Empty when ReadAsGuid yields no value.
                        item.DeviceGUID = reader.ReadAsGuid().GetValueOrDefault();
                        break;

                    case "DeviceManufacturer":
                        item.DeviceManufacturer = reader.ReadAsString();
                        break;

                    case "DeviceType":
                        item.DeviceType = reader.ReadAsString();
                        break;

                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "IsPelravelDevice":
                        // A JSON null for this flag reads as false.
                        item.IsPelravelDevice = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "MobileAppVersion":
                        item.MobileAppVersion = reader.ReadAsString();
                        break;

                    case "SystemType":
                        item.SystemType = reader.ReadAsString();
                        break;

                    case "SystemVersion":
                        item.SystemVersion = reader.ReadAsString();
                        break;

                    case "DeviceSession":
// Child Keys
                        reader.Read();
                        // Each session in the array goes through the serializer, so a
                        // DeviceSession converter registered on it would handle the elements; a
                        // JSON null gives a null list.
                        item.DeviceSession = serializer.Deserialize<List<DeviceSession>>(reader);
                        break;

                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip consumes the value of the current property, however deeply
                            // nested, before the loop reads again.
                            reader.Skip();
                        }

                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            // This is an exact match only, so a subclass of Device is not claimed by this
            // converter.
            return objectType == typeof(Device);
        }

        public override bool CanWrite => false;
    }
}
