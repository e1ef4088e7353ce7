/*
 * Reads a Job from a JSON object, one property at a time, with typed ReadAs calls. It has no
 * nested objects or lists; names beginning with "UDF" are kept as strings and all others are
 * skipped. Writing is left to the serializer because CanWrite is false.
 */
namespace Common.Models.Generated
{
    using System;
    using Newtonsoft.Json;

    public class Job_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Job));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A null token or any value that is not an object gives null.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            Job newObj = new Job();
            string currentPropertyName = string.Empty;            
            // Reading stops at EndObject; every case leaves the reader on the value it just read.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(Job.CodeNumber):
                        newObj.CodeNumber = reader.ReadAsString();
                        break;
                    case nameof(Job.Comments):
                        newObj.Comments = reader.ReadAsString();
                        break;
                    case nameof(Job.CreatedDateTime):
                        // A null CreatedDateTime becomes DateTime.MinValue, and null ids and
                        // SortOrder become 0.
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(Job.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(Job.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(Job.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(Job.SortOrder):
                        newObj.SortOrder = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(Job.Value):
                        newObj.Value = reader.ReadAsString();
                        break;
					default:
						if (propName.StartsWith("UDF"))
						{
							// For example, "UDF2": 5 is stored under "UDF2" as the string form of
							// the value, after every named case has failed to match.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip moves past the unknown value and any nesting inside it.
							reader.Skip();
						}
						break;
				}
            }

            // Properties not present in the JSON keep the values the Job constructor gives them.
            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact Job type is claimed.
            return objectType == typeof(Job);
        }

        /// <summary>
        /// False here keeps WriteJson from being called by Newtonsoft.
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
