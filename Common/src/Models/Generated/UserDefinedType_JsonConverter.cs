/*
 * Reads a UserDefinedType from a JSON object into a new instance, one property at a time, and
 * returns with the reader on the closing brace. Known names map to scalar reads, or for
 * UserDefinedField to a list read by the supplied serializer. Unknown UDF-prefixed names go into
 * UserDefinedValuesFromServer as strings, and other unknown names are skipped along with their
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class UserDefinedType_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedType));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A start token other than StartObject, a JSON null included, returns null.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }
            var val = new UserDefinedType();
            string propertyName = string.Empty;
            // The loop stops at the first token that is not a property name, normally EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyText = propertyName = reader.Value.ToString();
            switch (propertyText)
            {

                // Keys must equal the C# property names exactly, including case.
                case nameof(UserDefinedType.CodeNumber):
                    val.CodeNumber = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedType.Comments):
                    val.Comments = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedType.CreatedDateTime):
                    // A null date becomes DateTime.MinValue.
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedType.CreatedUserId):
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedType.Id):
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedType.IsDeleted):
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedType.SortOrder):
                    // SortOrder is nullable but never receives null from JSON: GetValueOrDefault
                    // turns null into 0 before it is wrapped, so "SortOrder": null gives 0.
                    val.SortOrder = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedType.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedType.UserDefinedField):
                    // Moves onto the array token before deserializing, so the serializer reads the
                    // list rather than the property name.
                    reader.Read();
                    val.UserDefinedField = serializer.Deserialize<List<UserDefinedField>>(reader);
                    continue;

                default:
                    if (propertyName.StartsWith("UDF"))
                    {
                        // A repeated UDF key overwrites the earlier entry.
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Skipping consumes the whole value, nested containers included.
                        reader.Skip();
                    }
                    continue;
                }
            }
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserDefinedType);
        }

        public override bool CanWrite
        {
            get
            {
                // While this returns false, writes bypass WriteJson.
                return false;
            }
        }
    }
}
