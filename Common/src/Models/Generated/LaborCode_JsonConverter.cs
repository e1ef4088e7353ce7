/*
 * Reads a LaborCode from a JSON object property by property. Ids, flags, dates and text come from
 * typed ReadAs calls, and VistaSMCo uses ReadAsByte from Common.Extensions. The nested JCCostType
 * and the ActualTime, AppointmentStatus and OrderLine lists are handed to the serializer. Names
 * beginning with "UDF" are kept as strings and others are skipped. It only reads: CanWrite is
 * false.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;

    public class LaborCode_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(LaborCode));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Null, or any non-object token, gives null without consuming input.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            LaborCode newObj = new LaborCode();
            string currentPropertyName = string.Empty;            
            // Iteration stops on EndObject; each case ends on its value's last token.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(LaborCode.CodeNumber):
                        newObj.CodeNumber = reader.ReadAsString();
                        break;
                    case nameof(LaborCode.Comments):
                        newObj.Comments = reader.ReadAsString();
                        break;
                    case nameof(LaborCode.CreatedDateTime):
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(LaborCode.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborCode.ExternalId):
                        // ExternalId and ExternalNumber are read as strings, so a JSON null stays
                        // null.
                        newObj.ExternalId = reader.ReadAsString();
                        break;
                    case nameof(LaborCode.ExternalNumber):
                        newObj.ExternalNumber = reader.ReadAsString();
                        break;
                    case nameof(LaborCode.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborCode.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(LaborCode.JCCostTypeId):
                        // JCCostTypeId keeps a JSON null as null, unlike JobPhaseJCCostType, where
                        // the same field maps null to 0.
                        newObj.JCCostTypeId = reader.ReadAsInt32();
                        break;
                    case nameof(LaborCode.LastIntegratedDateTime):
                        // A null LastIntegratedDateTime stays null, while a null CreatedDateTime
                        // becomes DateTime.MinValue.
                        newObj.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case nameof(LaborCode.SortOrder):
                        newObj.SortOrder = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborCode.Value):
                        newObj.Value = reader.ReadAsString();
                        break;
                    case nameof(LaborCode.VistaSMCo):
                        // The Common.Extensions ReadAsByte result is stored without a fallback.
                        newObj.VistaSMCo = reader.ReadAsByte();
                        break;
                    case nameof(LaborCode.JCCostType):
						// Moves from the property name onto the value so the serializer starts at
						// the right token.
						reader.Read();

						// A Null token leaves JCCostType null without calling the serializer. An
						// object is read through its EndObject.
						newObj.JCCostType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<JCCostType>(reader);
                        break;
                    case nameof(LaborCode.ActualTime):
						reader.Read();

						// List values go to the serializer as they are, with no null check, and
						// are read to the end of the array.
						newObj.ActualTime = serializer.Deserialize<List<ActualTime>>(reader);
                        break;
                    case nameof(LaborCode.AppointmentStatus):
						reader.Read();

						newObj.AppointmentStatus = serializer.Deserialize<List<AppointmentStatus>>(reader);
                        break;
                    case nameof(LaborCode.OrderLine):
						reader.Read();

						newObj.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
                        break;
					default:
						if (propName.StartsWith("UDF"))
						{
							// An unmatched name starting with "UDF" keeps its value as a string
							// under that name.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip discards the value of any other name, nested or not.
							reader.Skip();
						}
						break;
				}
            }

            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Claims exactly LaborCode.
            return objectType == typeof(LaborCode);
        }

        /// <summary>
        /// While false, Newtonsoft writes LaborCode without this converter.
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
