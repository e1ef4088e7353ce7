/*
 * Fills an AppointmentTravelLog from a JSON object, reading each property with the typed reader
 * call that matches its C# type. Coordinates, distance, travel times and some ids are nullable and
 * keep a JSON null. The other ids, the audit fields and the deleted flag fall back to 0, false or
 * DateTime.MinValue. The nested Appointment, OrderLine, ServiceTech and Task objects are handed to
 * the serializer, "UDF" properties are stored as strings, and other unknown names are skipped.
 * CanConvert limits use to the exact type, and CanWrite returning false keeps writing on the
 * default path.
 */
using Newtonsoft.Json;
using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Common.Models;
using Common.Extensions;

namespace  Common.Models.Generated
{
    public class AppointmentTravelLog_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(AppointmentTravelLog));
        }


        /// <summary>
        /// Constructs a new log for each JSON object and ignores existingValue. The loop ends at
        /// the first token that is not a property name, normally EndObject.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                AppointmentTravelLog appointmentTravelLog = new AppointmentTravelLog();

                string curPropertyName = string.Empty;

                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "AppointmentId":
                            // Non-nullable id: a JSON null becomes 0.
                            appointmentTravelLog.AppointmentId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "CreatedDateTime":
                            appointmentTravelLog.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            appointmentTravelLog.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "DeletedDateTime":
                            // Nullable date: null stays null, unlike CreatedDateTime, which
                            // becomes DateTime.MinValue.
                            appointmentTravelLog.DeletedDateTime = reader.ReadAsDateTime();
                            break;

                        case "DestinationLatitude":
                            // ReadAsDouble returns a nullable double, so a JSON null coordinate
                            // stays null and is not confused with 0.0, itself a valid latitude or
                            // longitude.
                            appointmentTravelLog.DestinationLatitude = reader.ReadAsDouble();
                            break;

                        case "DestinationLongitude":
                            appointmentTravelLog.DestinationLongitude = reader.ReadAsDouble();
                            break;

                        case "Distance":
                            // Nullable integer, so a null distance stays null rather than reading
                            // as 0.
                            appointmentTravelLog.Distance = reader.ReadAsInt32();
                            break;

                        case "ExternalId":
                            // ExternalId and ExternalNumber are plain strings, and JSON numbers
                            // come back as their text, for example 42 as "42".
                            appointmentTravelLog.ExternalId = reader.ReadAsString();
                            break;

                        case "ExternalNumber":
                            appointmentTravelLog.ExternalNumber = reader.ReadAsString();
                            break;

                        case "Id":
                            appointmentTravelLog.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsDeleted":
                            appointmentTravelLog.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "LastIntegratedDateTime":
                            appointmentTravelLog.LastIntegratedDateTime = reader.ReadAsDateTime();
                            break;

                        case "LastUpdatedDateTime":
                            // Non-nullable, so null becomes DateTime.MinValue, as with
                            // CreatedDateTime.
                            appointmentTravelLog.LastUpdatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "LastUpdatedUserId":
                            appointmentTravelLog.LastUpdatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "Notes":
                            appointmentTravelLog.Notes = reader.ReadAsString();
                            break;

                        case "OrderLineId":
                            // OrderLineId and TaskId are assigned the nullable result, so a JSON
                            // null stays null, while ServiceTechId below turns null into 0.
                            appointmentTravelLog.OrderLineId = reader.ReadAsInt32();
                            break;

                        case "OriginLatitude":
                            appointmentTravelLog.OriginLatitude = reader.ReadAsDouble();
                            break;

                        case "OriginLongitude":
                            appointmentTravelLog.OriginLongitude = reader.ReadAsDouble();
                            break;

                        case "ServiceTechId":
                            appointmentTravelLog.ServiceTechId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "TaskId":
                            appointmentTravelLog.TaskId = reader.ReadAsInt32();
                            break;

                        case "TravelEndTime":
                            // TravelEndTime and TravelStartTime are each nullable, so either can
                            // be null independently of the other.
                            appointmentTravelLog.TravelEndTime = reader.ReadAsDateTime();
                            break;

                        case "TravelStartTime":
                            appointmentTravelLog.TravelStartTime = reader.ReadAsDateTime();
                            break;

                        case "Appointment":
                            // Steps onto the value so a JSON null is caught before Deserialize.
                            // Otherwise the whole Appointment object is read, and the reader is
                            // left on its EndObject.
                            reader.Read();

                            appointmentTravelLog.Appointment = (reader.TokenType == JsonToken.Null ? (Appointment) null : serializer.Deserialize<Appointment>(reader));
                            break;

                        case "OrderLine":
                            reader.Read();

                            appointmentTravelLog.OrderLine = (reader.TokenType == JsonToken.Null ? (OrderLine) null : serializer.Deserialize<OrderLine>(reader));
                            break;

                        case "ServiceTech":
                            reader.Read();

                            appointmentTravelLog.ServiceTech = (reader.TokenType == JsonToken.Null ? (ServiceTech) null : serializer.Deserialize<ServiceTech>(reader));
                            break;

                        case "Task":
                            reader.Read();

                            // Task is resolved by C# name lookup, which searches
                            // Common.Models.Generated and then Common.Models before the using
                            // directives at the top. A Task type declared in either of those
                            // namespaces therefore takes precedence over
                            // System.Threading.Tasks.Task.
                            appointmentTravelLog.Task = (reader.TokenType == JsonToken.Null ? (Task) null : serializer.Deserialize<Task>(reader));
                            break;

                        default:
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                // The prefix match is case-sensitive, and the full property name
                                // is the key.
                                appointmentTravelLog.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                // Skip consumes the unknown property's value, nested containers
                                // included.
                                reader.Skip();
                            }
                            break;
                    }
                }
                return appointmentTravelLog;
            }
            // Returns null for a JSON null or any other non-object start token, without advancing
            // the reader.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type AppointmentTravelLog(not inherited types)
            return (objectType == typeof(AppointmentTravelLog));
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
