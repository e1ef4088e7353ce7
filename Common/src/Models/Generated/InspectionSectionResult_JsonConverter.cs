/*
 * Reads one JSON object into an InspectionSectionResult by walking its properties in order with a
 * JsonReader. Flags, ids and the creation time are read as scalars, and four related records and
 * the question-result list are handed to the serializer. UDF-prefixed keys are stored as strings,
 * and other keys are skipped. The converter is read-only and applies only to the exact
 * InspectionSectionResult type.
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
    public class InspectionSectionResult_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(InspectionSectionResult));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token other than StartObject, a JSON null included, gives back null and leaves
            // the reader where it was.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var obj = new InspectionSectionResult();

            var name = string.Empty;
            // Runs until the next token is not a property name, normally the closing EndObject,
            // which is where the reader must rest when the method returns.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                var val = name = reader.Value.ToString();

                switch (val)
                {
                    case "Added":
                        // Added and the other fields read through GetValueOrDefault fall back to
                        // their defaults when the JSON value is null, so "Added": null reads as
                        // false.
                        obj.Added = reader.ReadAsBoolean().GetValueOrDefault();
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
                    case "InspectionPageResultId":
                        obj.InspectionPageResultId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InspectionSectionId":
                        obj.InspectionSectionId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "CreatedUser":
                        // Moving onto the value first lets the null check see it. A non-null value
                        // is read in full by the serializer, which stops on the value's last
                        // token.
                        reader.Read();
                        obj.CreatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
                        break;
                    case "InspectionPageResult":
                        reader.Read();
                        obj.InspectionPageResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionPageResult>(reader);
                        break;
                    case "InspectionSection":
                        reader.Read();
                        obj.InspectionSection = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionSection>(reader);
                        break;
                    case "LastUpdatedUser":
                        reader.Read();
                        obj.LastUpdatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
                        break;
                    case "InspectionQuestionResult":
                        reader.Read();
                        // Unlike the single records above, the list value is passed to the
                        // serializer without a null check.
                        obj.InspectionQuestionResult = serializer.Deserialize<List<InspectionQuestionResult>>(reader);
                        break;
                    default:
                        if(val.StartsWith("UDF")) // User Defined Field
                        {
                            obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
                        }
                        else // skip it
                        {
                            // Skips the unknown property's whole value, whatever its nesting, so
                            // the loop resumes at the next key.
                            reader.Skip();
                        }
                        break;
                }
            }

            return obj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only an exact type match is accepted; derived types are not claimed.
            return objectType == typeof(InspectionSectionResult);
        }

        public override bool CanWrite => false;
    }
}
