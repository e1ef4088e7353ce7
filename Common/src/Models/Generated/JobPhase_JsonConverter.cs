/*
 * Reads a JobPhase from a JSON object with a Newtonsoft JsonReader, one property at a time. Scalar
 * values use typed ReadAs calls, with ReadAsByte taken from Common.Extensions. The nested Customer
 * and the JobPhaseJCCostType and OrderSegment lists are handed to the serializer. Names beginning
 * with "UDF" are kept as strings and all others are skipped. Writing is left to the serializer's
 * default handling because CanWrite is false.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;

    public class JobPhase_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(JobPhase));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null or any non-object token returns null right away.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            JobPhase newObj = new JobPhase();
            string currentPropertyName = string.Empty;            
            // Each pass reads one property and its value; the loop ends on the object's EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(JobPhase.CreatedDateTime):
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(JobPhase.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhase.CustomerId):
                        // CustomerId maps a JSON null to 0, while the Customer object below keeps
                        // a null as null.
                        newObj.CustomerId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhase.Description):
                        newObj.Description = reader.ReadAsString();
                        break;
                    case nameof(JobPhase.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhase.IsActive):
                        newObj.IsActive = reader.ReadAsBoolean() ?? false;
                        break;
                    case nameof(JobPhase.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(JobPhase.PhaseNumber):
                        // String values are assigned as read, so a JSON null leaves PhaseNumber
                        // null.
                        newObj.PhaseNumber = reader.ReadAsString();
                        break;
                    case nameof(JobPhase.VistaPhaseGroup):
                        // This field is nullable, so a JSON null stays null here, as in JCCostType.
                        newObj.VistaPhaseGroup = reader.ReadAsByte();
                        break;
                    case nameof(JobPhase.Customer):
						// The reader moves from the property name onto the value before the
						// serializer is called.
						reader.Read();

						// A Null token is answered here without the serializer. An object is read
						// through its EndObject, leaving the reader in place for the next
						// property.
						newObj.Customer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Customer>(reader);
                        break;
                    case nameof(JobPhase.JobPhaseJCCostType):
						reader.Read();

						// Lists have no null check; the current token goes straight to the
						// serializer, which reads the array to its end.
						newObj.JobPhaseJCCostType = serializer.Deserialize<List<JobPhaseJCCostType>>(reader);
                        break;
                    case nameof(JobPhase.OrderSegment):
						reader.Read();

						newObj.OrderSegment = serializer.Deserialize<List<OrderSegment>>(reader);
                        break;
					default:
						if (propName.StartsWith("UDF"))
						{
							// Unmatched "UDF" names keep their value as a string in
							// UserDefinedValuesFromServer.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip steps over the value, however deeply it nests.
							reader.Skip();
						}
						break;
				}
            }

            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact JobPhase type is handled.
            return objectType == typeof(JobPhase);
        }

        /// <summary>
        /// With false, Newtonsoft never calls WriteJson for JobPhase.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }
}
