/*
 * Turns a JSON object into a UserDefinedValueActivity, reading property by property into a freshly
 * created instance. Typed ReadAs calls handle scalars, while Signature, UserDefinedField and
 * UserDefinedListValue are handed to the supplied serializer when not null. Unmatched names
 * beginning with UDF are kept as strings in UserDefinedValuesFromServer, and other unmatched names
 * are skipped. On return the reader sits on the object's closing brace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class UserDefinedValueActivity_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueActivity));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Returns null, without reading further, for any start token other than
                // StartObject.
                return null;
            }
            var val = new UserDefinedValueActivity();
            string propertyName = string.Empty;
            // Continues only while the next token is a property name.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyText = propertyName = reader.Value.ToString();
            // Matching is exact and case-sensitive against the C# property names.
            switch (propertyText)
            {

                case nameof(UserDefinedValueActivity.CreatedDateTime):
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActivity.CreatedUserId):
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActivity.Id):
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActivity.IsDeleted):
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActivity.RecordId):
                    // A JSON null yields 0 rather than null, because the default is applied before
                    // wrapping; "RecordId": null therefore gives RecordId 0.
                    val.RecordId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueActivity.SignatureId):
                    // Keeps null as null, unlike RecordId and UserDefinedFieldId.
                    val.SignatureId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueActivity.UserDefinedFieldId):
                    val.UserDefinedFieldId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueActivity.UserDefinedListValueId):
                    val.UserDefinedListValueId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueActivity.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedValueActivity.Signature):
                    // Moves onto the value's first token, so the null check and the serializer
                    // start on the object itself.
                    reader.Read();
                    val.Signature = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader));
                    continue;

                case nameof(UserDefinedValueActivity.UserDefinedField):
                    reader.Read();
                    val.UserDefinedField = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader));
                    continue;

                case nameof(UserDefinedValueActivity.UserDefinedListValue):
                    reader.Read();
                    val.UserDefinedListValue = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader));
                    continue;

                default:
                    if (propertyName.StartsWith("UDF"))
                    {
                        // Stores the value as a string under its key; duplicates overwrite.
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Consumes the entire value, so an unknown nested object does not
                        // desynchronise the loop.
                        reader.Skip();
                    }
                    continue;
                }
            }
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserDefinedValueActivity);
        }

        public override bool CanWrite
        {
            get
            {
                // False stops Json.NET from calling WriteJson for this type.
                return false;
            }
        }
    }
}
