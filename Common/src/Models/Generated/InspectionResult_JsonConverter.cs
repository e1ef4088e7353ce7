/*
 * Builds an InspectionResult from one JSON object in a single forward pass over a Newtonsoft
 * JsonReader, dispatching on each property name. Scalar keys are read with the reader's ReadAs
 * methods. Single related records go back to the serializer after a null check, and related lists
 * go to the serializer directly. Keys starting with UDF are kept as text in
 * UserDefinedValuesFromServer, and all other keys are skipped. CanWrite is false, so Newtonsoft
 * writes these objects without calling WriteJson, and CanConvert claims only the exact
 * InspectionResult type.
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
    public class InspectionResult_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(InspectionResult));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or any other token that is not an object, yields null without moving
            // the reader; only StartObject leads into the property loop.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var obj = new InspectionResult();

            var name = string.Empty;
            // Each Read moves onto the next property name, and the loop stops at the object's
            // EndObject, leaving the reader there as Newtonsoft expects after a converter reads an
            // object. Every case must consume its whole value, or the next Read would land inside
            // it and end the loop early.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                var val = name = reader.Value.ToString();

                // Matching is ordinal and case-sensitive, so "id" would miss the Id case and be
                // skipped. A repeated key is read again and its later value wins.
                switch (val)
                {
                    case "AttachmentId":
                        // Nullable ids such as this one keep a JSON null as null, while keys read
                        // through GetValueOrDefault turn null into 0, false or DateTime.MinValue:
                        // "AttachmentId": null stays null, but "CreatedUserId": null becomes 0.
                        obj.AttachmentId = reader.ReadAsInt32();
                        break;
                    case "CompletedDateTime":
                        obj.CompletedDateTime = reader.ReadAsDateTime();
                        break;
                    case "CompletedTechId":
                        obj.CompletedTechId = reader.ReadAsInt32();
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
                    case "InspectionId":
                        obj.InspectionId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InspectionQuestionChoiceResultId":
                        obj.InspectionQuestionChoiceResultId = reader.ReadAsInt32();
                        break;
                    case "InspectionQuestionResultId":
                        obj.InspectionQuestionResultId = reader.ReadAsInt32();
                        break;
                    case "IsDeleted":
                        obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "MasterInspectionResultId":
                        obj.MasterInspectionResultId = reader.ReadAsInt32();
                        break;
                    case "ParentInspectionResultId":
                        obj.ParentInspectionResultId = reader.ReadAsInt32();
                        break;
                    case "Attachment":
                        // Read steps from the property name onto its value. A null token becomes
                        // null here; any other token, normally StartObject, goes to
                        // serializer.Deserialize, which reads the nested value through to its last
                        // token so the loop's next Read reaches the following property.
                        reader.Read();
                        obj.Attachment = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Attachment>(reader);
                        break;
                    case "CompletedTech":
                        reader.Read();
                        obj.CompletedTech = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<ServiceTech>(reader);
                        break;
                    case "CreatedUser":
                        reader.Read();
                        obj.CreatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
                        break;
                    case "Inspection":
                        reader.Read();
                        obj.Inspection = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Inspection>(reader);
                        break;
                    case "InspectionQuestionChoiceResult":
                        reader.Read();
                        obj.InspectionQuestionChoiceResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestionChoiceResult>(reader);
                        break;
                    case "InspectionQuestionResult":
                        reader.Read();
                        obj.InspectionQuestionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestionResult>(reader);
                        break;
                    case "LastUpdatedUser":
                        reader.Read();
                        obj.LastUpdatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
                        break;
                    case "MainInspectionResult":
                        reader.Read();
                        // Nested InspectionResult values pass back through the serializer, so they
                        // are read with whichever converter it has for InspectionResult, which can
                        // be this one again, one call per level of nesting.
                        obj.MainInspectionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionResult>(reader);
                        break;
                    case "MasterInspectionResult":
                        reader.Read();
                        obj.MasterInspectionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionResult>(reader);
                        break;
                    case "ParentInspectionResult":
                        reader.Read();
                        obj.ParentInspectionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionResult>(reader);
                        break;
                    case "ChildInspectionQuestionResult":
                        reader.Read();
                        // Lists get no null check here; the current token, StartArray or Null,
                        // goes straight to the serializer.
                        obj.ChildInspectionQuestionResult = serializer.Deserialize<List<InspectionQuestionResult>>(reader);
                        break;
                    case "ChildInspectionResult":
                        reader.Read();
                        obj.ChildInspectionResult = serializer.Deserialize<List<InspectionResult>>(reader);
                        break;
                    case "InspectionPageResult":
                        reader.Read();
                        obj.InspectionPageResult = serializer.Deserialize<List<InspectionPageResult>>(reader);
                        break;
                    case "OrderLine":
                        reader.Read();
                        obj.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
                        break;
                    case "OrderLine1":
                        reader.Read();
                        obj.OrderLine1 = serializer.Deserialize<List<OrderLine>>(reader);
                        break;
                    case "SubInspectionResult":
                        reader.Read();
                        obj.SubInspectionResult = serializer.Deserialize<List<InspectionResult>>(reader);
                        break;
                    default:
                        // The full key becomes the dictionary key, so "UDF3": "abc" stores "abc"
                        // under "UDF3", and indexer assignment lets a repeated key overwrite the
                        // earlier value.
                        if(val.StartsWith("UDF")) // User Defined Field
                        {
                            obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
                        }
                        else // skip it
                        {
                            // Skip on a property name moves past its entire value, nested objects
                            // and arrays included, so unknown keys of any shape are dropped
                            // without upsetting the loop.
                            reader.Skip();
                        }
                        break;
                }
            }

            return obj;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(InspectionResult);
        }

        public override bool CanWrite => false;
    }
}
