/*
 * Reads an EquipmentMeter from JSON by dispatching on each property name in turn. Intervals, ids,
 * names and flags are parsed directly; FromDefaultMeterId and LatestMeterReadingId stay nullable,
 * while the other numbers collapse to 0. Five single related objects are deserialized through the
 * serializer or set to null, and the location-reading and meter-reading collections are read as
 * lists. "UDF" properties are stored as strings, others are skipped, and writing is left to
 * Json.NET.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class EquipmentMeter_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EquipmentMeter));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only an object is converted; a null token or any other value returns null.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            // The item starts from its parameterless constructor, so a property missing from the
            // JSON keeps whatever that constructor set.
            EquipmentMeter item = new EquipmentMeter();
            string propertyName = string.Empty;

            // Properties may arrive in any order, and a repeated name overwrites the earlier
            // value.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();

                switch (reader.Value.ToString())
                {
                    case "ActionInterval":
                        // A JSON null becomes 0 for ActionInterval, BurnRate and the other numbers
                        // read with GetValueOrDefault.
                        item.ActionInterval = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "BurnRate":
                        item.BurnRate = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CreatedDateTime":
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "EquipmentId":
                        item.EquipmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "EquipmentMeterName":
                        item.EquipmentMeterName = reader.ReadAsString();
                        break;
                    case "EquipmentMeterNumber":
                        item.EquipmentMeterNumber = reader.ReadAsString();
                        break;
                    case "FromDefaultMeterId":
                        // There is no GetValueOrDefault here, so "FromDefaultMeterId": null stays
                        // null instead of becoming 0. The same holds for LatestMeterReadingId.
                        item.FromDefaultMeterId = reader.ReadAsInt32();
                        break;
                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDefaultMeter":
                        // "IsDefaultMeter": null reads as false, as do null values for IsDeleted
                        // and Required.
                        item.IsDefaultMeter = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "LatestMeterReadingId":
                        item.LatestMeterReadingId = reader.ReadAsInt32();
                        break;
                    case "MeterTypeId":
                        item.MeterTypeId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "ReadDaysInterval":
                        item.ReadDaysInterval = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Required":
                        item.Required = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "UnitOfMeasureId":
                        item.UnitOfMeasureId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "DefaultEquipmentMeter":
                        // The Read puts the reader on the value token. A null clears
                        // DefaultEquipmentMeter, while an object is passed to the serializer,
                        // which reads up to its closing brace.
                        reader.Read();
                        item.DefaultEquipmentMeter = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<DefaultEquipmentMeter>(reader);
                        break;
                    case "Equipment":
                        reader.Read();
                        item.Equipment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Equipment>(reader);
                        break;
                    case "LatestMeterReading":
                        reader.Read();
                        // LatestMeterReading is read as an EquipmentMeterReading, the same element
                        // type as the EquipmentMeterReading list below, and is set independently
                        // of LatestMeterReadingId.
                        item.LatestMeterReading = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentMeterReading>(reader);
                        break;
                    case "MeterType":
                        reader.Read();
                        item.MeterType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<MeterType>(reader);
                        break;
                    case "UnitOfMeasure":
                        reader.Read();
                        item.UnitOfMeasure = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UnitOfMeasure>(reader);
                        break;
                    case "EquipmentMeterLocationReading":
                        // After Read, the reader sits on the array's opening bracket. Deserialize
                        // consumes the whole list and leaves the closing bracket for the loop's
                        // next Read.
                        reader.Read();
                        item.EquipmentMeterLocationReading = serializer.Deserialize<List<EquipmentMeterLocationReading>>(reader);
                        break;
                    case "EquipmentMeterReading":
                        reader.Read();
                        item.EquipmentMeterReading = serializer.Deserialize<List<EquipmentMeterReading>>(reader);
                        break;
                    default:
                        // Any unmatched name starting with "UDF" is stored under that name, with
                        // its value taken from ReadAsString.
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // All other names are skipped along with their whole value.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(Type objectType)
        {
            // This is an exact match on EquipmentMeter. The nested Equipment objects above use
            // whatever converter the serializer picks for that type.
            return objectType == typeof(EquipmentMeter);
        }

        public override bool CanWrite
        {
            get
            {
                // Returning false keeps Json.NET from calling WriteJson.
                return false;
            }
        }
    }
}
