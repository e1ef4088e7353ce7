/*
 * Reads a JobPhaseJCCostType, which links a job phase to a cost type by id, from a JSON object. It
 * reads scalar ids and flags with typed ReadAs calls and the nested JobPhase through the
 * serializer. It keeps "UDF" names as strings, skips the rest, and leaves writing to the
 * serializer's default.
 */
namespace Common.Models.Generated
{
    using System;
    using Newtonsoft.Json;

    public class JobPhaseJCCostType_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(JobPhaseJCCostType));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Anything but an object start, including a JSON null, gives null without reading.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            JobPhaseJCCostType newObj = new JobPhaseJCCostType();
            string currentPropertyName = string.Empty;            
            // The loop stops at EndObject, and each case must leave the reader on its value's last
            // token.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(JobPhaseJCCostType.CreatedDateTime):
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(JobPhaseJCCostType.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhaseJCCostType.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhaseJCCostType.IsActive):
                        newObj.IsActive = reader.ReadAsBoolean() ?? false;
                        break;
                    case nameof(JobPhaseJCCostType.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(JobPhaseJCCostType.JCCostTypeId):
                        // JCCostTypeId and JobPhaseId map null to 0, so "JCCostTypeId": null and a
                        // JCCostTypeId of 0 read the same.
                        newObj.JCCostTypeId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhaseJCCostType.JobPhaseId):
                        newObj.JobPhaseId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(JobPhaseJCCostType.JobPhase):
						// The reader moves onto the value token so the serializer starts at the
						// nested object.
						reader.Read();

						// A null token sets JobPhase to null directly. Otherwise the serializer
						// reads the nested object up to its EndObject.
						newObj.JobPhase = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<JobPhase>(reader);
                        break;
					default:
						if (propName.StartsWith("UDF"))
						{
							// This stores the value as a string under its full name and expects
							// UserDefinedValuesFromServer to exist on the new object.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip consumes the whole value of the unknown property.
							reader.Skip();
						}
						break;
				}
            }

            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches JobPhaseJCCostType exactly.
            return objectType == typeof(JobPhaseJCCostType);
        }

        /// <summary>
        /// False keeps WriteJson out of serialization.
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
