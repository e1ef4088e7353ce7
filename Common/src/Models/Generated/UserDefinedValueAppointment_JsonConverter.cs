/*
 * Builds a UserDefinedValueAppointment from a JSON object by reading each property name and
 * routing it to a typed read or to the supplied serializer. Appointment, Signature,
 * UserDefinedField and UserDefinedListValue are nested objects deserialized only when not null.
 * UDF-prefixed extras are collected as strings in UserDefinedValuesFromServer, and other unknown
 * names are skipped with their values. The new instance is returned with the reader on the
 * object's closing brace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class UserDefinedValueAppointment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedValueAppointment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                // Only StartObject is handled; any other start token, such as a JSON null, gives
                // null.
                return null;
            }
            var val = new UserDefinedValueAppointment();
            string propertyName = string.Empty;
            // Loops while the next token is a property name and stops at EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                string propertyText = propertyName = reader.Value.ToString();
            // Keys must match the C# property names exactly, case included, or they fall to the
            // default branch.
            switch (propertyText)
            {

                case nameof(UserDefinedValueAppointment.CreatedDateTime):
                    // A null date becomes DateTime.MinValue rather than staying null.
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAppointment.CreatedUserId):
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAppointment.Id):
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAppointment.IsDeleted):
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedValueAppointment.RecordId):
                    // Null collapses to 0 before wrapping, so "RecordId": null gives 0 and the
                    // nullable type never holds null from JSON.
                    val.RecordId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueAppointment.SignatureId):
                    // A plain ReadAsInt32 keeps a JSON null as null here.
                    val.SignatureId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueAppointment.UserDefinedFieldId):
                    val.UserDefinedFieldId = new int?(reader.ReadAsInt32().GetValueOrDefault());
                    continue;

                case nameof(UserDefinedValueAppointment.UserDefinedListValueId):
                    val.UserDefinedListValueId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedValueAppointment.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedValueAppointment.Appointment):
                    // Moves from the property name onto the value so the null test and the
                    // serializer both see it.
                    reader.Read();
                    // The serializer leaves the reader on the Appointment object's closing brace,
                    // so the loop's next Read reaches the following name.
                    val.Appointment = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Appointment>(reader));
                    continue;

                case nameof(UserDefinedValueAppointment.Signature):
                    reader.Read();
                    val.Signature = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader));
                    continue;

                case nameof(UserDefinedValueAppointment.UserDefinedField):
                    reader.Read();
                    val.UserDefinedField = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader));
                    continue;

                case nameof(UserDefinedValueAppointment.UserDefinedListValue):
                    reader.Read();
                    val.UserDefinedListValue = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader));
                    continue;

                default:
                    if (propertyName.StartsWith("UDF"))
                    {
                        // A duplicate UDF key replaces the earlier string.
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Discards any other unknown property along with its whole value.
                        reader.Skip();
                    }
                    continue;
                }
            }
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(UserDefinedValueAppointment);
        }

        public override bool CanWrite
        {
            get
            {
                // Returning false keeps Json.NET from calling WriteJson for this type.
                return false;
            }
        }
    }
}
