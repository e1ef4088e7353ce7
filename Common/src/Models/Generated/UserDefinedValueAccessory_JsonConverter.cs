/*
 * Builds a UserDefinedValueAccessory from a JSON object by matching each property name to a typed
 * read, and returns a new instance with the reader on the object's closing brace. Nested
 * Signature, UserDefinedField and UserDefinedListValue objects go to the caller's JsonSerializer
 * after a null check. A UserDefinedListValue can itself carry a UserDefinedValueAccessory list, so
 * these types may nest through the serializer. Unknown UDF-prefixed names are stored as strings in
 * UserDefinedValuesFromServer, and all other unknown names are skipped with their values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class UserDefinedValueAccessory_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueAccessory));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Only a StartObject token is read; anything else yields null, and the reader is
                // not advanced.
                return null;
            }
            var val = new UserDefinedValueAccessory();
            string propertyName = string.Empty;
            // Runs until a token other than a property name appears, normally the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyText = propertyName = reader.Value.ToString();
            switch (propertyText)
            {

                case nameof(UserDefinedValueAccessory.CreatedDateTime):
                    // A null date becomes DateTime.MinValue, and a null id below becomes 0.
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAccessory.CreatedUserId):
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAccessory.Id):
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAccessory.IsDeleted):
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAccessory.RecordId):
                    // RecordId is nullable, but a JSON null still becomes 0 here, whereas
                    // SignatureId below keeps null.
                    val.RecordId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueAccessory.SignatureId):
                    val.SignatureId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueAccessory.UserDefinedFieldId):
                    // Collapses null to 0 in the same way as RecordId; UserDefinedListValueId, by
                    // contrast, stays null on a JSON null.
                    val.UserDefinedFieldId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueAccessory.UserDefinedListValueId):
                    val.UserDefinedListValueId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueAccessory.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedValueAccessory.Signature):
                    // Advances onto the value so the null test and the serializer both see the
                    // object token rather than the name.
                    reader.Read();
                    val.Signature = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader));
                    continue;

                case nameof(UserDefinedValueAccessory.UserDefinedField):
                    reader.Read();
                    val.UserDefinedField = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader));
                    continue;

                case nameof(UserDefinedValueAccessory.UserDefinedListValue):
                    reader.Read();
                    val.UserDefinedListValue = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader));
                    continue;

                default:
                    if (propertyName.StartsWith("UDF"))
                    {
                        // For a repeated UDF key, the last occurrence wins.
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Skip consumes the whole value, nested containers included, keeping the
                        // reader aligned for the next name.
                        reader.Skip();
                    }
                    continue;
                }
            }
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserDefinedValueAccessory);
        }

        public override bool CanWrite
        {
            get
            {
                // False makes Json.NET write this type without calling WriteJson.
                return false;
            }
        }
    }
}
