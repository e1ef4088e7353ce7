/*
 * Reads an AppointmentSurveyResult from JSON by dispatching on each property name and pulling the
 * value with the typed reader call that fits it. Comments, ids, audit timestamps and the rating
 * are read in place. The Appointment property is read as a list through the serializer. "UDF"
 * properties are kept as strings, and other unknown names are skipped. CanConvert accepts only the
 * exact type, and CanWrite returning false leaves writing to the default serializer.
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
    public class AppointmentSurveyResult_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(AppointmentSurveyResult));
        }


        /// <summary>
        /// Returns a new object for each JSON object and ignores existingValue. Each case reads one
        /// value, so the loop's Read reaches the next name or the closing EndObject.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                AppointmentSurveyResult appointmentSurveyResult = new AppointmentSurveyResult();

                string curPropertyName = string.Empty;

                // An absent property keeps the constructor default. A null one for a non-nullable
                // property falls back to 0, false or DateTime.MinValue.
                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "Comments":
                            // A JSON null leaves Comments null, not an empty string.
                            appointmentSurveyResult.Comments = reader.ReadAsString();
                            break;

                        case "CreatedDateTime":
                            appointmentSurveyResult.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            appointmentSurveyResult.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "DeletedDateTime":
                            // DeletedDateTime keeps a JSON null as null, while CreatedDateTime and
                            // LastUpdatedDateTime turn null into DateTime.MinValue.
                            appointmentSurveyResult.DeletedDateTime = reader.ReadAsDateTime();
                            break;

                        case "Id":
                            appointmentSurveyResult.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsDeleted":
                            appointmentSurveyResult.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "LastUpdatedDateTime":
                            appointmentSurveyResult.LastUpdatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "LastUpdatedUserId":
                            // Same null-to-0 rule as CreatedUserId and Id.
                            appointmentSurveyResult.LastUpdatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        // Rating is nullable, so a JSON null (no rating given) stays null and is
                        // not read as a rating of 0.
                        case "Rating":
                            appointmentSurveyResult.Rating = reader.ReadAsInt32();
                            break;

                        case "Appointment":
                            // Moves onto the array's first token (StartArray or Null) before
                            // handing the value to the serializer.
                            reader.Read();

                            // Appointment is a list here, so the JSON value must be an array: null
                            // gives a null list and [] an empty one.
                            appointmentSurveyResult.Appointment = serializer.Deserialize<List<Appointment>>(reader);
                            break;

                        default:
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                // The key keeps its "UDF" prefix, and a numeric value such as 3 is
                                // stored as "3".
                                appointmentSurveyResult.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                // Skip from the property name consumes the value together with any
                                // nested content.
                                reader.Skip();
                            }
                            break;
                    }
                }
                return appointmentSurveyResult;
            }
            // Null is returned for a JSON null or any other token that does not open an object.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type AppointmentSurveyResult(not inherited types)
            return (objectType == typeof(AppointmentSurveyResult));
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
