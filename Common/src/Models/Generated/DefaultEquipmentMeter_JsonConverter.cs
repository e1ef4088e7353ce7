/*
 * Builds a DefaultEquipmentMeter from a JSON object by walking its properties with a Newtonsoft
 * JsonReader. ReadJson maps each known name to a typed read, hands nested related records to the
 * serializer, keeps names beginning with "UDF" as strings, and skips everything else. CanConvert
 * restricts it to the exact DefaultEquipmentMeter type, and since CanWrite is false the serializer
 * never calls WriteJson, so output uses default serialization.
 */
namespace Common.Models.Generated
{
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class DefaultEquipmentMeter_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(DefaultEquipmentMeter));
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, array or scalar gives null rather than an object; existingValue is
            // ignored, so every successful call returns a new instance.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var item = new DefaultEquipmentMeter();
            string propertyName = string.Empty;
            // Each pass begins on a property name, and the loop ends on EndObject, which leaves
            // the reader on the object's last token as the caller expects. A repeated name is
            // assigned again, so its last value wins.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();
                switch (propertyName)
                {
                    case "CreatedDateTime":
                        // ReadAs methods advance onto the value and convert it, and
                        // GetValueOrDefault turns a JSON null into the type's default. For
                        // example, "CreatedDateTime":null yields DateTime.MinValue and "Id":null
                        // yields 0.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;

                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "DefaultActionInterval":
                        item.DefaultActionInterval = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "DefaultBurnRate":
                        item.DefaultBurnRate = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "DefaultMeterName":
                        item.DefaultMeterName = reader.ReadAsString();
                        break;

                    case "DefaultMeterNumber":
                        item.DefaultMeterNumber = reader.ReadAsString();
                        break;

                    case "DefaultReadDaysInterval":
                        item.DefaultReadDaysInterval = reader.ReadAsDouble().GetValueOrDefault();
                        break;

                    case "EquipmentTypeId":
                        item.EquipmentTypeId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "IsDefaultMeter":
                        item.IsDefaultMeter = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "MeterTypeId":
                        item.MeterTypeId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "Required":
                        item.Required = reader.ReadAsBoolean().GetValueOrDefault();
                        break;

                    case "UnitOfMeasureId":
                        item.UnitOfMeasureId = reader.ReadAsInt32().GetValueOrDefault();
                        break;

                    case "EquipmentPricing":
// Child Keys
                        reader.Read();
                        // The extra Read steps from the name to its value. A null token leaves the
                        // reference null; otherwise the serializer consumes the whole nested
                        // object, using any converter it holds for that type.
                        item.EquipmentPricing = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentPricing>(reader);
                        break;

                    case "MeterType":
// Child Keys
                        reader.Read();
                        item.MeterType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<MeterType>(reader);
                        break;

                    case "UnitOfMeasure":
// Child Keys
                        reader.Read();
                        item.UnitOfMeasure = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UnitOfMeasure>(reader);
                        break;

                    case "EquipmentMeter":
// Child Keys
                        reader.Read();
                        // Lists get no null check, because the serializer itself returns null for
                        // a JSON null, so a null list stays null rather than empty.
                        item.EquipmentMeter = serializer.Deserialize<List<EquipmentMeter>>(reader);
                        break;

                    default:
                        // Unmatched names starting with "UDF" are kept under their full name. For
                        // example, "UDF3":"blue" stores "blue" at key "UDF3", and a repeated name
                        // overwrites the earlier entry.
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip passes over the whole value, nested objects and arrays
                            // included, so the next Read lands on the following property name.
                            reader.Skip();
                        }

                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(DefaultEquipmentMeter);
        }

        public override bool CanWrite => false;
    }
}
