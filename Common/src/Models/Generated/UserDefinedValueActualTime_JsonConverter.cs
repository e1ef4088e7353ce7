/*
 * Reads a UserDefinedValueActualTime from a JSON object, one property at a time, into a new
 * instance and returns it with the reader on the closing brace. Scalars are read with typed ReadAs
 * calls. Four nested objects (ActualTime, Signature, UserDefinedField and UserDefinedListValue)
 * are checked for null and otherwise handed to the caller's serializer. Unknown names prefixed UDF
 * are saved as strings in UserDefinedValuesFromServer; all other unknown names are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class UserDefinedValueActualTime_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueActualTime));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Any non-object start token, null included, returns null.
                return null;
            }
            var val = new UserDefinedValueActualTime();
            string propertyName = string.Empty;
            // Ends on the first token that is not a property name, normally EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyText = propertyName = reader.Value.ToString();
            switch (propertyText)
            {

                case nameof(UserDefinedValueActualTime.CreatedDateTime):
                    // A null date reads as DateTime.MinValue; the id and flag cases below read
                    // null as 0 and false.
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActualTime.CreatedUserId):
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActualTime.Id):
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActualTime.IsDeleted):
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueActualTime.RecordId):
                    // A null RecordId turns into 0 before being wrapped in int?, so this property
                    // never ends up null from JSON.
                    val.RecordId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueActualTime.SignatureId):
                    // SignatureId and UserDefinedListValueId keep a JSON null as null.
                    val.SignatureId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueActualTime.UserDefinedFieldId):
                    val.UserDefinedFieldId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueActualTime.UserDefinedListValueId):
                    val.UserDefinedListValueId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueActualTime.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedValueActualTime.ActualTime):
                    // Steps onto the value token so the null test sees it; the serializer then
                    // reads through the object's closing brace.
                    reader.Read();
                    // A null ActualTime is assigned directly without calling the serializer, and
                    // the reader stays on the null token for the loop's next Read.
                    val.ActualTime = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ActualTime>(reader));
                    continue;

                case nameof(UserDefinedValueActualTime.Signature):
                    reader.Read();
                    val.Signature = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader));
                    continue;

                case nameof(UserDefinedValueActualTime.UserDefinedField):
                    reader.Read();
                    val.UserDefinedField = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader));
                    continue;

                case nameof(UserDefinedValueActualTime.UserDefinedListValue):
                    reader.Read();
                    val.UserDefinedListValue = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader));
                    continue;

                default:
                    if (propertyName.StartsWith("UDF"))
                    {
                        // For repeated UDF keys, the last value read wins.
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Skips the value of any other unknown name, including nested containers.
                        reader.Skip();
                    }
                    continue;
                }
            }
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserDefinedValueActualTime);
        }

        public override bool CanWrite
        {
            get
            {
                // While false, Json.NET writes UserDefinedValueActualTime itself and does not call
                // WriteJson.
                return false;
            }
        }
    }
}
