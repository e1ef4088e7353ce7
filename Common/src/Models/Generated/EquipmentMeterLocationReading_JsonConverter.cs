/*
 * Converts a JSON object into an EquipmentMeterLocationReading by reading property names one by
 * one and assigning the matching fields. Coordinates, dates and ids are parsed off the reader. The
 * creating Employee and the parent EquipmentMeter go through the serializer. "UDF" properties are
 * kept as strings, unknown ones are skipped, and nothing is written by this converter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class EquipmentMeterLocationReading_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EquipmentMeterLocationReading));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for any token that does not open an object.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            EquipmentMeterLocationReading item = new EquipmentMeterLocationReading();
            string propertyName = string.Empty;

            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();

                switch (reader.Value.ToString())
                {
                    case "Altitude":
                        // Altitude keeps a JSON null as null, whereas Latitude and Longitude below
                        // become 0. For example, {"Altitude": null, "Latitude": null} gives an
                        // Altitude of null and a Latitude of 0.0.
                        item.Altitude = reader.ReadAsDouble();
                        break;
                    case "CreatedDateTime":
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "DateMeterRead":
                        // DateMeterRead also stays nullable, while CreatedDateTime above falls
                        // back to default(DateTime).
                        item.DateMeterRead = reader.ReadAsDateTime();
                        break;
                    case "Description":
                        item.Description = reader.ReadAsString();
                        break;
                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Latitude":
                        item.Latitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "Longitude":
                        item.Longitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "MeterId":
                        item.MeterId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CreatedUser":
                        // Positions the reader on the value, so a null can be told apart from an
                        // Employee object before Deserialize reads it.
                        reader.Read();
                        item.CreatedUser = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
                        break;
                    case "EquipmentMeter":
                        reader.Read();
                        item.EquipmentMeter = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentMeter>(reader);
                        break;
                    default:
                        // The prefix test is case-sensitive, so "UDF1" is stored under that exact
                        // name while "udf1" falls through to Skip.
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip steps over the value of any other property, however deeply it
                            // is nested.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches only EquipmentMeterLocationReading itself, not its subclasses.
            return objectType == typeof(EquipmentMeterLocationReading);
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }
}
