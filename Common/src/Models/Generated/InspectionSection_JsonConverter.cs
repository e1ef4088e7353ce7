/*
 * Reads one JSON object into an InspectionSection, property by property. Labels and notes are read
 * as strings, and flags, ids and ordering as scalars. The parent page goes through the serializer
 * after a null check, and the question and section-result lists go through the serializer
 * directly. UDF-prefixed keys go to UserDefinedValuesFromServer, and unknown keys are skipped.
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
    public class InspectionSection_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(InspectionSection));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token that is not an object, null included, produces null without reading
            // further.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var obj = new InspectionSection();

            var name = string.Empty;
            // Works in one pass: each iteration handles one property and must leave the reader on
            // that value's last token, ready for the next Read.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                var val = name = reader.Value.ToString();

                switch (val)
                {
                    case "CanAdd":
                        // CanAdd becomes false when the JSON holds null, whereas
                        // CollapsedByDefault below is assigned without GetValueOrDefault and keeps
                        // null, so for that field null stays distinct from false.
                        obj.CanAdd = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "CollapsedByDefault":
                        obj.CollapsedByDefault = reader.ReadAsBoolean();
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
                    case "InspectionPageId":
                        obj.InspectionPageId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Notes":
                        // String fields take the value as given, and a JSON null leaves null.
                        obj.Notes = reader.ReadAsString();
                        break;
                    case "SectionLabel":
                        obj.SectionLabel = reader.ReadAsString();
                        break;
                    case "ShowLabel":
                        obj.ShowLabel = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "SortOrder":
                        // A null sort order reads as 0, the same as an explicit 0.
                        obj.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InspectionPage":
                        // Read moves onto the value so that a JSON null can be caught before the
                        // page is deserialized.
                        reader.Read();
                        obj.InspectionPage = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionPage>(reader);
                        break;
                    case "InspectionQuestion":
                        reader.Read();
                        // The array, or a null token, is passed to the serializer as it stands.
                        obj.InspectionQuestion = serializer.Deserialize<List<InspectionQuestion>>(reader);
                        break;
                    case "InspectionSectionResult":
                        reader.Read();
                        obj.InspectionSectionResult = serializer.Deserialize<List<InspectionSectionResult>>(reader);
                        break;
                    default:
                        if(val.StartsWith("UDF")) // User Defined Field
                        {
                            obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
                        }
                        else // skip it
                        {
                            // Drops an unknown key along with all of its value.
                            reader.Skip();
                        }
                        break;
                }
            }

            return obj;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(InspectionSection);
        }

        public override bool CanWrite => false;
    }
}
