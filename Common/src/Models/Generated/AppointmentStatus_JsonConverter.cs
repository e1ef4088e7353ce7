/*
 * Fills an AppointmentStatus from a JSON object by reading each property's value with the matching
 * typed reader call. Flags, ids, sort order and text fields are read in place. The nested
 * LaborCode object and the two lists of AppointmentStatusProgression are delegated to the
 * serializer. Unknown names beginning with "UDF" are kept as strings, and all other unknown names
 * are skipped with their values. CanConvert matches the exact type only, and CanWrite returning
 * false leaves serialization to the default path.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Common.Models;
using Common.Extensions;

namespace  Common.Models.Generated
{
    public class AppointmentStatus_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(AppointmentStatus));
        }


        /// <summary>
        /// Returns a new AppointmentStatus per object and never uses existingValue. Reading stops
        /// at the first token that is not a property name, normally the object's EndObject.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                AppointmentStatus appointmentStatus = new AppointmentStatus();

                string curPropertyName = string.Empty;

                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "Acknowledged":
                            // Flags read with "?? default" turn a JSON null into false, exactly as
                            // an explicit false would.
                            appointmentStatus.Acknowledged = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "Arrived":
                            appointmentStatus.Arrived = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "Closed":
                            appointmentStatus.Closed = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "CodeNumber":
                            // String properties take ReadAsString as is, so a JSON null leaves
                            // them null and a number such as 12 is stored as "12".
                            appointmentStatus.CodeNumber = reader.ReadAsString();
                            break;

                        case "Color":
                            appointmentStatus.Color = reader.ReadAsString();
                            break;

                        case "Comments":
                            appointmentStatus.Comments = reader.ReadAsString();
                            break;

                        case "CreatedDateTime":
                            appointmentStatus.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            appointmentStatus.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "CreateReturnAppointment":
                            appointmentStatus.CreateReturnAppointment = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "DefaultLaborCodeId":
                            // The nullable result is assigned directly, so {"DefaultLaborCodeId":
                            // null} keeps null distinct from an id of 0.
                            appointmentStatus.DefaultLaborCodeId = reader.ReadAsInt32();
                            break;

                        case "Dispatched":
                            // Unlike most flags here, Dispatched, TechCanSelect and TechEnRoute
                            // keep a JSON null as null, giving three states: true, false and null.
                            appointmentStatus.Dispatched = reader.ReadAsBoolean();
                            break;

                        case "Id":
                            appointmentStatus.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsCanceled":
                            appointmentStatus.IsCanceled = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "IsDeleted":
                            appointmentStatus.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "New":
                            appointmentStatus.New = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "ShowOnMobile":
                            appointmentStatus.ShowOnMobile = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "SortOrder":
                            // A null SortOrder becomes 0 and cannot be told apart from an explicit
                            // 0 afterwards.
                            appointmentStatus.SortOrder = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "TechCanSelect":
                            // Nullable like Dispatched: null survives instead of turning into
                            // false.
                            appointmentStatus.TechCanSelect = reader.ReadAsBoolean();
                            break;

                        case "TechEnRoute":
                            appointmentStatus.TechEnRoute = reader.ReadAsBoolean();
                            break;

                        case "Value":
                            appointmentStatus.Value = reader.ReadAsString();
                            break;

                        case "WorkCompleted":
                            appointmentStatus.WorkCompleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "WorkStarted":
                            appointmentStatus.WorkStarted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "LaborCode":
                            // Moves onto the value so a JSON null is caught before Deserialize. A
                            // LaborCode object is then read whole, and the reader ends on its
                            // EndObject.
                            reader.Read();

                            appointmentStatus.LaborCode = (reader.TokenType == JsonToken.Null ? (LaborCode) null : serializer.Deserialize<LaborCode>(reader));
                            break;

                        case "AppointmentStatusProgression":
                            // After this Read the reader sits on StartArray or Null. Deserialize
                            // turns a JSON null into a null list rather than an empty one, and []
                            // into an empty list.
                            reader.Read();

                            // Each progression read here can itself hold AppointmentStatus
                            // objects, so the two types may nest in turn as far as the JSON nests.
                            appointmentStatus.AppointmentStatusProgression = serializer.Deserialize<List<AppointmentStatusProgression>>(reader);
                            break;

                        case "NextAppointmentStatusProgression":
                            reader.Read();

                            // Same list handling as AppointmentStatusProgression, stored
                            // separately; the two arrays are never merged.
                            appointmentStatus.NextAppointmentStatusProgression = serializer.Deserialize<List<AppointmentStatusProgression>>(reader);
                            break;

                        default:
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                // Keys keep the "UDF" prefix and the comparison is case-sensitive,
                                // so a name like "udf1" falls through to Skip.
                                appointmentStatus.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                reader.Skip();
                            }
                            break;
                    }
                }
                return appointmentStatus;
            }
            // Any start token other than StartObject, such as null, returns null without advancing
            // the reader.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type AppointmentStatus(not inherited types)
            return (objectType == typeof(AppointmentStatus));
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
