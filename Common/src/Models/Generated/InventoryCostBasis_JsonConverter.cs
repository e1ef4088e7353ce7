/*
 * Reads one JSON object into an InventoryCostBasis. Every known key here is a scalar read with a
 * ReadAs call, so no value is passed back to the serializer. UDF-prefixed keys are kept as strings
 * and anything else is skipped. Writing is turned off, so this converter is used only for reading.
 */
using Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using System.Runtime.CompilerServices;

namespace Common.Models.Generated
{
    public class InventoryCostBasis_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(InventoryCostBasis));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token that is not an object gives null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var obj = new InventoryCostBasis();

            var name = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                var val = name = reader.Value.ToString();

                switch (val)
                {
                    case "CodeNumber":
                        // CodeNumber, Comments and Value are all read with ReadAsString, so Value
                        // is kept as a string rather than parsed as a number.
                        obj.CodeNumber = reader.ReadAsString();
                        break;
                    case "Comments":
                        obj.Comments = reader.ReadAsString();
                        break;
                    case "CreatedDateTime":
                        obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Id":
                        obj.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "SortOrder":
                        // A null SortOrder becomes 0, the same as an explicit 0.
                        obj.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Value":
                        obj.Value = reader.ReadAsString();
                        break;
                    default:
                        if(val.StartsWith("UDF")) // User Defined Field
                        {
                            // UDF keys are read with ReadAsString and stored under their full
                            // name.
                            obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
                        }
                        else // skip it
                        {
                            // Skips the whole value of a key this converter does not know.
                            reader.Skip();
                        }
                        break;
                }
            }

            return obj;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(InventoryCostBasis);
        }

        public override bool CanWrite => false;
    }
}
