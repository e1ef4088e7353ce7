/*
 * Reads a LaborType from a JSON object by stepping through its properties with a Newtonsoft
 * JsonReader. Flags, numbers and text come from typed ReadAs calls, and the ActualTime list is
 * read by the serializer. Names beginning with "UDF" go to UserDefinedValuesFromServer as strings,
 * and other names are skipped. The converter is limited to reading LaborType.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class LaborType_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(LaborType));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null or a non-object value returns null.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            LaborType newObj = new LaborType();
            string currentPropertyName = string.Empty;            
            // The loop runs once per property and ends on EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(LaborType.Billable):
                        // A null Billable reads as false.
                        newObj.Billable = reader.ReadAsBoolean() ?? false;
                        break;
                    case nameof(LaborType.CodeNumber):
                        newObj.CodeNumber = reader.ReadAsString();
                        break;
                    case nameof(LaborType.CreatedDateTime):
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(LaborType.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborType.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborType.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(LaborType.Ratio):
                        // Ratio maps a JSON null to 0, so "Ratio": 1.5 gives 1.5 and "Ratio": null
                        // gives 0.
                        newObj.Ratio = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(LaborType.SortOrder):
                        newObj.SortOrder = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborType.Value):
                        newObj.Value = reader.ReadAsString();
                        break;
                    case nameof(LaborType.ActualTime):
						// The reader moves onto the array or null token before the serializer
						// reads it.
						reader.Read();

						// There is no null check for the list; the serializer gets the current
						// token and reads the whole array.
						newObj.ActualTime = serializer.Deserialize<List<ActualTime>>(reader);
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
							// Skip steps over the value of any other unknown name.
							reader.Skip();
						}
						break;
				}
            }

            // Properties absent from the JSON keep their constructor values.
            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only an exact LaborType matches.
            return objectType == typeof(LaborType);
        }

        /// <summary>
        /// Returning false keeps WriteJson from being used.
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
