/*
 * Reads an AppointmentStatusProgression out of a JSON object token by token. ReadJson assigns the
 * scalar fields directly and hands both nested AppointmentStatus objects to the serializer. It
 * stores unknown "UDF" properties as strings and skips other unknown names. AppointmentStatus in
 * turn carries lists of progressions, so statuses and progressions can nest as deep as the JSON
 * goes. CanConvert accepts only the exact type, and CanWrite returning false keeps writing on the
 * default path.
 */
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.Linq;
using Common.Models;
using Common.Extensions;

namespace  Common.Models.Generated
{
    public class AppointmentStatusProgression_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(AppointmentStatusProgression));
        }


        /// <summary>
        /// Builds a new instance on each object rather than using existingValue. The reader must
        /// start on StartObject and finishes on the matching EndObject, since each branch reads
        /// only its own value.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                AppointmentStatusProgression appointmentStatusProgression = new AppointmentStatusProgression();

                string curPropertyName = string.Empty;

                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "AppointmentStatusId":
                            // Non-nullable id: a JSON null becomes 0, so null and an explicit 0
                            // read the same. A property left out of the JSON keeps the
                            // constructor's value instead.
                            appointmentStatusProgression.AppointmentStatusId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "CreatedDateTime":
                            appointmentStatusProgression.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            appointmentStatusProgression.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "Id":
                            appointmentStatusProgression.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsDeleted":
                            appointmentStatusProgression.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "NextAppointmentStatusId":
                            // Same null-to-0 rule as AppointmentStatusId, so a null next id and a
                            // next id of 0 cannot be told apart after reading.
                            appointmentStatusProgression.NextAppointmentStatusId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "AppointmentStatus":
                            // Advancing onto the value first lets the code catch a JSON null and
                            // skip Deserialize. Otherwise Deserialize starts on StartObject and
                            // leaves the reader on its EndObject.
                            reader.Read();

                            appointmentStatusProgression.AppointmentStatus = (reader.TokenType == JsonToken.Null ? (AppointmentStatus) null : serializer.Deserialize<AppointmentStatus>(reader));
                            break;

                        case "NextAppointmentStatus":
                            reader.Read();

                            // Reads the same type as AppointmentStatus but into its own property;
                            // the two keys are never merged.
                            appointmentStatusProgression.NextAppointmentStatus = (reader.TokenType == JsonToken.Null ? (AppointmentStatus) null : serializer.Deserialize<AppointmentStatus>(reader));
                            break;

                        default:
                            // At this point curPropertyName holds the same name as property. Names
                            // starting with "UDF" (case-sensitive) are kept as text, so {"UDF1":
                            // 12} stores "12".
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                appointmentStatusProgression.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                // Skip consumes the value of an unknown property, including any
                                // nested object or array, so the loop stays aligned on property
                                // names.
                                reader.Skip();
                            }
                            break;
                    }
                }
                return appointmentStatusProgression;
            }
            // A JSON null, or any token other than StartObject, gives null and leaves the reader
            // where it was.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type AppointmentStatusProgression(not inherited types)
            return (objectType == typeof(AppointmentStatusProgression));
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
