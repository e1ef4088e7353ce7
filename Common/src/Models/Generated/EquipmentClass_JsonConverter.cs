/*
 * Turns a JSON object into an EquipmentClass by reading each property name and dispatching on it.
 * Strings, the creation date, integers, flags and VistaSMCo are read directly from the reader. The
 * Equipment and EquipmentPricing arrays are deserialized as lists through the serializer. "UDF"
 * names land in the user-defined values, and anything unrecognised is skipped. The converter only
 * reads, and it applies only when the requested type is exactly EquipmentClass.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class EquipmentClass_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EquipmentClass));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Only an opening brace starts a read. Anything else, null included, returns null at
            // once without consuming any tokens.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            EquipmentClass item = new EquipmentClass();
            string propertyName = string.Empty;

            // Each pass begins on a property name, and the loop ends when Read lands on the
            // closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();

                switch (reader.Value.ToString())
                {
                    case "CodeNumber":
                        // ReadAsString keeps a JSON null as null, unlike the numeric and boolean
                        // fields below, which fall back to 0 or false.
                        item.CodeNumber = reader.ReadAsString();
                        break;
                    case "Comments":
                        item.Comments = reader.ReadAsString();
                        break;
                    case "CreatedDateTime":
                        // A JSON null here becomes default(DateTime), which is DateTime.MinValue.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsActive":
                        item.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "SortOrder":
                        // "SortOrder": null gives 0, the same value as "SortOrder": 0.
                        item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Value":
                        item.Value = reader.ReadAsString();
                        break;
                    case "VistaSMCo":
                        // GetValueOrDefault collapses a null VistaSMCo to 0 in this converter.
                        item.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
                        break;
                    case "Equipment":
                        // Read moves onto the array's opening bracket, so Deserialize consumes
                        // every element through the closing bracket. The loop's next Read then
                        // reaches the following property name.
                        reader.Read();
                        item.Equipment = serializer.Deserialize<List<Equipment>>(reader);
                        break;
                    case "EquipmentPricing":
                        reader.Read();
                        item.EquipmentPricing = serializer.Deserialize<List<EquipmentPricing>>(reader);
                        break;
                    default:
                        // propertyName still holds the name read at the top of the loop, so "UDF7"
                        // is stored under "UDF7" with its value read as a string.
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

        /// <summary>
        /// This is an exact type comparison, so a type derived from EquipmentClass is not matched
        /// by this converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(EquipmentClass);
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
