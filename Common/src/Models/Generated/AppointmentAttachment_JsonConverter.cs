/*
 * Builds an AppointmentAttachment from a JSON object by walking its tokens one property at a time.
 * ReadJson reads the ids, creation time and deleted flag straight from the reader, and passes the
 * nested Appointment and Attachment objects back to the serializer. Unknown properties whose names
 * start with "UDF" are kept as strings, and every other unknown property is skipped. CanConvert
 * restricts the converter to the exact AppointmentAttachment type, and CanWrite returning false
 * leaves output to the serializer's default path.
 */
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.Linq;
using Common.Models;
using Common.Extensions;

namespace  Common.Models.Generated
{
    public class AppointmentAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(AppointmentAttachment));
        }


        /// <summary>
        /// Expects the reader on the object's StartObject and builds a new instance instead of
        /// filling existingValue. Each switch branch consumes one value, so the loop's next Read
        /// lands on the following property name or on EndObject, which ends the loop.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                AppointmentAttachment appointmentAttachment = new AppointmentAttachment();

                string curPropertyName = string.Empty;

                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "AppointmentId":
                            // ReadAsInt32 advances onto the value and returns null for a JSON
                            // null, which becomes 0 here, so {"AppointmentId": null} reads the
                            // same as an id of 0.
                            appointmentAttachment.AppointmentId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "AttachmentId":
                            appointmentAttachment.AttachmentId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "CreatedDateTime":
                            appointmentAttachment.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            appointmentAttachment.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "Id":
                            appointmentAttachment.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsDeleted":
                            appointmentAttachment.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "Appointment":
                            // Moves from the property name onto the value's first token, so the
                            // null test and Deserialize see the value itself.
                            reader.Read();

                            appointmentAttachment.Appointment = (reader.TokenType == JsonToken.Null ? (Appointment) null : serializer.Deserialize<Appointment>(reader));
                            break;

                        case "Attachment":
                            reader.Read();

                            appointmentAttachment.Attachment = (reader.TokenType == JsonToken.Null ? (Attachment) null : serializer.Deserialize<Attachment>(reader));
                            break;

                        default:
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                // The prefix test is case-sensitive and the key keeps the prefix.
                                // ReadAsString returns a number as its text, so {"UDF2": 7} stores
                                // "7" under "UDF2".
                                appointmentAttachment.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                // Skip from a property name consumes its whole value, nested
                                // objects and arrays included, leaving the reader ready for the
                                // next property.
                                reader.Skip();
                            }
                            break;
                    }
                }
                return appointmentAttachment;
            }
            // Any other starting token, such as a JSON null, yields null without reading further.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type AppointmentAttachment(not inherited types)
            return (objectType == typeof(AppointmentAttachment));
        }

        public override bool CanWrite
        {
            get
            {
                //No special write logic, so return false to use the default Json serializer
                return false;
            }
        }
    }
}
