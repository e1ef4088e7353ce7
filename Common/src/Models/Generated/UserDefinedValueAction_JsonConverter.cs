/*
 * Reads a UserDefinedValueAction from a JSON object token by token into a new instance, which it
 * returns with the reader on the closing brace. Scalar properties are read straight from the
 * reader. Signature, UserDefinedField and UserDefinedListValue are deserialized by the supplied
 * serializer, unless their value is null. Extra names starting with UDF land in
 * UserDefinedValuesFromServer as strings, and any other unrecognised name is skipped along with
 * its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class UserDefinedValueAction_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueAction));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Non-object input, such as a JSON null, gives null.
                return null;
            }
            var val = new UserDefinedValueAction();
            string propertyName = string.Empty;
            // Each Read must land on a property name; EndObject or any other token stops the loop.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyText = propertyName = reader.Value.ToString();
            switch (propertyText)
            {

                case nameof(UserDefinedValueAction.CreatedDateTime):
                    // GetValueOrDefault maps null to DateTime.MinValue here, and to 0 or false for
                    // the id and flag cases.
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAction.CreatedUserId):
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAction.Id):
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAction.IsDeleted):
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAction.RecordId):
                    // Because GetValueOrDefault runs before the value is wrapped in new int?, a
                    // null RecordId arrives as 0, never as null.
                    val.RecordId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueAction.SignatureId):
                    // A plain ReadAsInt32 keeps a JSON null as null for SignatureId, and likewise
                    // for UserDefinedListValueId.
                    val.SignatureId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueAction.UserDefinedFieldId):
                    val.UserDefinedFieldId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueAction.UserDefinedListValueId):
                    val.UserDefinedListValueId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueAction.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedValueAction.Signature):
                    // Read steps from the name to the value; the serializer then consumes through
                    // the object's closing brace.
                    reader.Read();
                    val.Signature = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader));
                    continue;

                case nameof(UserDefinedValueAction.UserDefinedField):
                    reader.Read();
                    val.UserDefinedField = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader));
                    continue;

                case nameof(UserDefinedValueAction.UserDefinedListValue):
                    reader.Read();
                    val.UserDefinedListValue = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader));
                    continue;

                default:
                    if (propertyName.StartsWith("UDF"))
                    {
                        // Stores the value's string form, so a later duplicate key replaces it.
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Unrecognised properties without the UDF prefix are dropped, value and
                        // all.
                        reader.Skip();
                    }
                    continue;
                }
            }
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserDefinedValueAction);
        }

        public override bool CanWrite
        {
            get
            {
                // False makes Json.NET serialize UserDefinedValueAction without this converter.
                return false;
            }
        }
    }
}
