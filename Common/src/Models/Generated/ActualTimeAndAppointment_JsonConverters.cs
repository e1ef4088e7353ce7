/*
 * Reads ActualTime and Appointment objects from JSON with Newtonsoft.Json, one property token at a
 * time, instead of through reflection-based binding. Each ReadJson creates an empty model, walks
 * the property names of the current JSON object, and assigns each known property with the typed
 * ReadAs call that matches its .NET type. Navigation properties and collections are passed back to
 * the same JsonSerializer, so any converters registered for those types also run on nested data.
 * Names starting with UDF are kept as strings in the model's UserDefinedValuesFromServer
 * dictionary, and every other unknown name is skipped. Both converters report CanWrite as false,
 * so serialization stays with Json.NET's default handling.
 */
using System;
using System.Collections.Generic;
using Common.Extensions;
using Newtonsoft.Json;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Serialization;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;
using JsonIgnoreAttribute = Newtonsoft.Json.JsonIgnoreAttribute;

#pragma warning disable 1591

namespace Common.Models.Generated
{
    /// <summary>
    /// Handles reading only. Registering it on a serializer routes every exact ActualTime target
    /// through ReadJson below.
    /// </summary>
    public class ActualTime_JsonConverter : JsonConverter
    {
        /// <summary>
        /// While CanWrite is false, Json.NET does not call this method when serializing, so
        /// ActualTime output comes from the default contract.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ActualTime));        
        }
        
        /// <summary>
        /// Expects the reader on the token that starts the value. It returns after the matching
        /// EndObject has been reached, so the caller's next Read moves past the whole object.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or any token other than an object start, returns null without building
            // a model.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            // Properties missing from the JSON keep whatever value the new instance starts with.
            // If a name appears twice, the later value overwrites the earlier one.
            var actualTime = new ActualTime();
            string jsonProperty = string.Empty;
            // Each pass advances one token. The loop stops at the object's EndObject, or at any
            // token that is not a property name. Every case must leave the reader on the last
            // token of its value, or the next Read lands mid-value and ends the loop early.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // Matching is exact and case-sensitive against the model's property names. "id" or
                // "ID" would fall to the default branch and be skipped rather than bound.
                switch (jsonProperty = reader.Value.ToString())
                {
                    case nameof(ActualTime.ActualOrderLineId):
                        // ReadAsInt32 advances onto the value and returns int?. For these
                        // non-nullable ids, GetValueOrDefault turns a JSON null into 0, so
                        // "ActualOrderLineId": null stores 0. A value that cannot be read as an
                        // integer makes the reader throw, which aborts the whole object.
                        actualTime.ActualOrderLineId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.CreatedDateTime):
                        // With a non-nullable DateTime, a JSON null becomes default(DateTime), the
                        // minimum date, rather than an absent value.
                        actualTime.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.CreatedUserId):
                        actualTime.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.EndDateTime):
                        // Nullable targets take the ReadAs result unchanged, so a JSON null stays
                        // null here. Only properties wrapped in GetValueOrDefault collapse null to
                        // a default.
                        actualTime.EndDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(ActualTime.EndDistance):
                        actualTime.EndDistance = reader.ReadAsInt32();
                        break;
                    case nameof(ActualTime.EndLatitude):
                        actualTime.EndLatitude = reader.ReadAsDouble();
                        break;
                    case nameof(ActualTime.EndLongitude):
                        actualTime.EndLongitude = reader.ReadAsDouble();
                        break;
                    case nameof(ActualTime.ExternalId):
                        // ReadAsString also accepts a number or boolean token and returns its
                        // text, so "ExternalId": 42 is stored as "42".
                        actualTime.ExternalId = reader.ReadAsString();
                        break;
                    case nameof(ActualTime.ExternalNumber):
                        actualTime.ExternalNumber = reader.ReadAsString();
                        break;
                    case nameof(ActualTime.Id):
                        actualTime.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.IsDeleted):
                        // A JSON null here becomes false.
                        actualTime.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.LaborCodeId):
                        actualTime.LaborCodeId = reader.ReadAsInt32();
                        break;
                    case nameof(ActualTime.LaborTypeId):
                        actualTime.LaborTypeId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.LastIntegratedDateTime):
                        actualTime.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(ActualTime.Notes):
                        actualTime.Notes = reader.ReadAsString();
                        break;
                    case nameof(ActualTime.RepairTime):
                        actualTime.RepairTime = reader.ReadAsDouble();
                        break;
                    case nameof(ActualTime.ServiceTechId):
                        actualTime.ServiceTechId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.ServiceTechOrderLineId):
                        actualTime.ServiceTechOrderLineId = reader.ReadAsInt32();
                        break;
                    case nameof(ActualTime.StartDateTime):
                        actualTime.StartDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(ActualTime.StartDistance):
                        actualTime.StartDistance = reader.ReadAsInt32();
                        break;
                    case nameof(ActualTime.StartLatitude):
                        actualTime.StartLatitude = reader.ReadAsDouble();
                        break;
                    case nameof(ActualTime.StartLongitude):
                        actualTime.StartLongitude = reader.ReadAsDouble();
                        break;
                    case nameof(ActualTime.TotalHours):
                        // TotalHours is non-nullable, so a missing value in the JSON (null) is
                        // stored as 0.0, while the nullable RepairTime above keeps null.
                        actualTime.TotalHours = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case nameof(ActualTime.LaborCode):
                        // Nested objects need the reader moved off the property name onto the
                        // value token first, because Deserialize starts at the current token.
                        reader.Read();
                        // A null token gives a null reference without calling the serializer.
                        // Otherwise Deserialize consumes the whole nested object and leaves the
                        // reader on its EndObject, as the loop requires.
                        actualTime.LaborCode = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.LaborCode>(reader) : null;
                        break;
                    case nameof(ActualTime.LaborType):
                        reader.Read();
                        actualTime.LaborType = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.LaborType>(reader) : null;
                        break;
                    case nameof(ActualTime.OrderLine):
                        reader.Read();
                        actualTime.OrderLine = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.OrderLine>(reader) : null;
                        break;
                    case nameof(ActualTime.ServiceTech):
                        reader.Read();
                        actualTime.ServiceTech = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.ServiceTech>(reader) : null;
                        break;
                    case nameof(ActualTime.ServiceTechOrderLine):
                        reader.Read();
                        // ServiceTechOrderLine is read into the OrderLine type, the same type as
                        // OrderLine above.
                        actualTime.ServiceTechOrderLine = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.OrderLine>(reader) : null;
                        break;
                    default:
                        // Catches custom field names such as "UDF1" that no fixed property covers.
                        if (jsonProperty.StartsWith("UDF"))
                        {
                            // The value is stored as text whatever its JSON type, and a repeated
                            // key overwrites. This relies on the dictionary already existing on a
                            // new instance; if it does not, the assignment throws.
                            actualTime.UserDefinedValuesFromServer[jsonProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // From a property name, Skip moves past that property's value,
                            // including every nested object or array, so unknown complex values do
                            // not break the loop.
                            reader.Skip();
                        }
                        break;
                }
            }

            // The result is returned even if the loop stopped on an unexpected token, so a
            // truncated or malformed object can yield a partly filled model.
            return actualTime;
        }    
        
        /// <summary>
        /// An exact type comparison, so a class derived from ActualTime does not use this
        /// converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ActualTime);
        }

        /// <summary>
        /// False tells Json.NET to bypass WriteJson and serialize with its default contract.
        /// </summary>
        public override bool CanWrite
        {
            get {
                return false;
            }
        }
    }

    /// <summary>
    /// Mirrors ActualTime_JsonConverter for Appointment, with the same loop, UDF handling and
    /// read-only behaviour, and adds list-valued navigation properties.
    /// </summary>
    public class Appointment_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Not reached during serialization while CanWrite below is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Appointment));        
        }
        
        /// <summary>
        /// Returns null for anything that is not an object start. Otherwise it fills a new
        /// Appointment until the closing brace.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            var appointment = new Appointment();
            string jsonProperty = string.Empty;
            // When the loop ends normally, the reader sits on the Appointment's EndObject, which
            // Json.NET treats as the end of this converter's value.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch (jsonProperty = reader.Value.ToString())
                {
                    case nameof(Appointment.AcknowledgedDateTime):
                        appointment.AcknowledgedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.AppointmentName):
                        appointment.AppointmentName = reader.ReadAsString();
                        break;
                    case nameof(Appointment.AppointmentNumber):
                        appointment.AppointmentNumber = reader.ReadAsString();
                        break;
                    case nameof(Appointment.AppointmentStatusId):
                        // AppointmentStatusId is non-nullable, so "AppointmentStatusId": null is
                        // stored as 0, unlike the nullable AppointmentSurveyResultId below.
                        appointment.AppointmentStatusId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(Appointment.AppointmentSurveyResultId):
                        appointment.AppointmentSurveyResultId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.ArrivedOnSiteDateTime):
                        appointment.ArrivedOnSiteDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.AssignedTechId):
                        appointment.AssignedTechId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.AssignmentNumber):
                        appointment.AssignmentNumber = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.CalculateTravelDistance):
                        // A JSON null leaves CalculateTravelDistance false.
                        appointment.CalculateTravelDistance = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(Appointment.CanceledDateTime):
                        appointment.CanceledDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.ClosedDateTime):
                        appointment.ClosedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.ClosureNotes):
                        appointment.ClosureNotes = reader.ReadAsString();
                        break;
                    case nameof(Appointment.CreatedDateTime):
                        // A JSON null becomes the minimum DateTime, while the other timestamps in
                        // this class stay null.
                        appointment.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case nameof(Appointment.CreatedUserId):
                        appointment.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(Appointment.Description):
                        appointment.Description = reader.ReadAsString();
                        break;
                    case nameof(Appointment.Dispatched):
                        appointment.Dispatched = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(Appointment.DispatchedDateTime):
                        appointment.DispatchedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.DispatchedUserId):
                        appointment.DispatchedUserId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.EndDateTime):
                        appointment.EndDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.EnRouteDateTime):
                        appointment.EnRouteDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.ExternalId):
                        appointment.ExternalId = reader.ReadAsString();
                        break;
                    case nameof(Appointment.ExternalNumber):
                        appointment.ExternalNumber = reader.ReadAsString();
                        break;
                    case nameof(Appointment.Id):
                        appointment.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case nameof(Appointment.IsDeleted):
                        appointment.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case nameof(Appointment.LastIntegratedDateTime):
                        appointment.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.Notes):
                        appointment.Notes = reader.ReadAsString();
                        break;
                    case nameof(Appointment.OrderId):
                        appointment.OrderId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.PreferredTechId):
                        appointment.PreferredTechId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.PromiseDateTime):
                        appointment.PromiseDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.RequestedDateTime):
                        appointment.RequestedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.ReturnTrip):
                        // ReturnTrip is nullable, so true, false and null are all kept as distinct
                        // states.
                        appointment.ReturnTrip = reader.ReadAsBoolean();
                        break;
                    case nameof(Appointment.ScheduledDateTime):
                        appointment.ScheduledDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.ScheduledDuration):
                        appointment.ScheduledDuration = reader.ReadAsDouble();
                        break;
                    case nameof(Appointment.SpecialtyId):
                        appointment.SpecialtyId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.TechTrackerGUID):
                        appointment.TechTrackerGUID = reader.ReadAsGuid();
                        break;
                    case nameof(Appointment.TechTrackerStatusId):
                        appointment.TechTrackerStatusId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.TimeSlotId):
                        appointment.TimeSlotId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.TotalTravelDistance):
                        appointment.TotalTravelDistance = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.TravelTaskId):
                        appointment.TravelTaskId = reader.ReadAsInt32();
                        break;
                    case nameof(Appointment.VistaSMCo):
                        appointment.VistaSMCo = reader.ReadAsByte();
                        break;
                    case nameof(Appointment.WorkCompletedDateTime):
                        appointment.WorkCompletedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.WorkStartedDateTime):
                        appointment.WorkStartedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(Appointment.AppointmentStatus):
                        // The value token must be current before checking for null or handing off
                        // to the serializer.
                        reader.Read();
                        appointment.AppointmentStatus = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.AppointmentStatus>(reader) : null;
                        break;
                    case nameof(Appointment.AppointmentSurveyResult):
                        reader.Read();
                        appointment.AppointmentSurveyResult = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.AppointmentSurveyResult>(reader) : null;
                        break;
                    case nameof(Appointment.AssignedTech):
                        reader.Read();
                        // AssignedTech and PreferredTech both use the ServiceTech type, so any
                        // converter registered for ServiceTech also handles them.
                        appointment.AssignedTech = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.ServiceTech>(reader) : null;
                        break;
                    case nameof(Appointment.Employee):
                        reader.Read();
                        appointment.Employee = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.Employee>(reader) : null;
                        break;
                    case nameof(Appointment.Order):
                        reader.Read();
                        appointment.Order = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.Order>(reader) : null;
                        break;
                    case nameof(Appointment.PreferredTech):
                        reader.Read();
                        appointment.PreferredTech = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.ServiceTech>(reader) : null;
                        break;
                    case nameof(Appointment.Specialty):
                        reader.Read();
                        appointment.Specialty = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.Specialty>(reader) : null;
                        break;
                    case nameof(Appointment.TravelTask):
                        reader.Read();
                        appointment.TravelTask = reader.TokenType != JsonToken.Null ? serializer.Deserialize<Models.Generated.Task>(reader) : null;
                        break;
                    case nameof(Appointment.AppointmentAttachment):
                        reader.Read();
                        // Collections go to the serializer without a null check. A JSON null gives
                        // a null list, and an array is read up to its EndArray, leaving the reader
                        // where the loop expects it.
                        appointment.AppointmentAttachment = serializer.Deserialize<List<Models.Generated.AppointmentAttachment>>(reader);
                        break;
                    case nameof(Appointment.AppointmentTravelLog):
                        reader.Read();
                        appointment.AppointmentTravelLog = serializer.Deserialize<List<Models.Generated.AppointmentTravelLog>>(reader);
                        break;
                    case nameof(Appointment.OrderLineAppointment):
                        reader.Read();
                        appointment.OrderLineAppointment = serializer.Deserialize<List<Models.Generated.OrderLineAppointment>>(reader);
                        break;
                    case nameof(Appointment.OrderSegmentAppointment):
                        reader.Read();
                        appointment.OrderSegmentAppointment = serializer.Deserialize<List<Models.Generated.OrderSegmentAppointment>>(reader);
                        break;
                    case nameof(Appointment.TechLocation):
                        reader.Read();
                        appointment.TechLocation = serializer.Deserialize<List<Models.Generated.TechLocation>>(reader);
                        break;
                    case nameof(Appointment.TechLocationHistory):
                        reader.Read();
                        appointment.TechLocationHistory = serializer.Deserialize<List<Models.Generated.TechLocationHistory>>(reader);
                        break;
                    default:
                        // Any unmatched name with the UDF prefix is kept rather than discarded.
                        if (jsonProperty.StartsWith("UDF"))
                        {
                            // Numbers and booleans in a UDF field are stored as their text. A
                            // later duplicate key replaces the earlier entry.
                            appointment.UserDefinedValuesFromServer[jsonProperty] = reader.ReadAsString();
                        }
                        else
                        {
                            // Unknown names, including nested objects or arrays under them, are
                            // stepped over completely.
                            reader.Skip();
                        }
                        break;
                }
            }

            // A partly filled Appointment is returned if the loop ended on something other than a
            // property name.
            return appointment;
        }    
        
        public override bool CanConvert(Type objectType)
        {
            // Matches only the exact Appointment type.
            return objectType == typeof(Appointment);
        }

        /// <summary>
        /// Makes the converter read-only: writing an Appointment uses Json.NET's default
        /// serialization.
        /// </summary>
        public override bool CanWrite
        {
            get {
                return false;
            }
        }
    }
}
