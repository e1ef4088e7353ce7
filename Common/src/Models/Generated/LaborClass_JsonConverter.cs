/*
 * Reads a LaborClass from a JSON object by stepping through its properties with a Newtonsoft
 * JsonReader. Scalar values use typed ReadAs calls, and the nested Craft and the OrderLine and
 * ServiceTech lists go back to the serializer. Names beginning with "UDF" are kept as strings, and
 * the rest are skipped. CanConvert and CanWrite limit the converter to reading LaborClass only.
 */
namespace Common.Models.Generated
{
    using System;
    using System.Collections.Generic;
    using Common.Extensions;
    using Newtonsoft.Json;

    public class LaborClass_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(LaborClass));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // ReadJson gives null for a JSON null or any token that does not open an object.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            LaborClass newObj = new LaborClass();
            string currentPropertyName = string.Empty;            
            // The loop ends on EndObject, so each case must finish on the last token of its value.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				switch(propName)
				{
                    case nameof(LaborClass.CodeNumber):
                        newObj.CodeNumber = reader.ReadAsString();
                        break;
                    case nameof(LaborClass.Comments):
                        newObj.Comments = reader.ReadAsString();
                        break;
                    case nameof(LaborClass.CraftId):
                        // A null CraftId becomes 0, even though the Craft object below can stay
                        // null.
                        newObj.CraftId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborClass.CreatedDateTime):
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(LaborClass.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborClass.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborClass.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(LaborClass.SortOrder):
                        newObj.SortOrder = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(LaborClass.Value):
                        newObj.Value = reader.ReadAsString();
                        break;
                    case nameof(LaborClass.VistaPRCo):
                        // ReadAsByte comes from Common.Extensions. Its result is nullable here,
                        // and ?? 0 turns a null into 0, unlike the nullable VistaPhaseGroup in
                        // JobPhase.
                        newObj.VistaPRCo = reader.ReadAsByte() ?? 0;
                        break;
                    case nameof(LaborClass.Craft):
						// The reader steps onto the value token before the serializer takes over.
						reader.Read();

						// A Null token leaves Craft null without a serializer call. An object is
						// read through its EndObject.
						newObj.Craft = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Craft>(reader);
                        break;
                    case nameof(LaborClass.OrderLine):
						reader.Read();

						// The OrderLine and ServiceTech lists pass their current token to the
						// serializer without a null check.
						newObj.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
                        break;
                    case nameof(LaborClass.ServiceTech):
						reader.Read();

						newObj.ServiceTech = serializer.Deserialize<List<ServiceTech>>(reader);
                        break;
					default:
						if (propName.StartsWith("UDF"))
						{
							// Unmatched "UDF" names are kept as strings under their full name.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// Skip consumes an unknown value of any shape.
							reader.Skip();
						}
						break;
				}
            }

            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact match on LaborClass only.
            return objectType == typeof(LaborClass);
        }

        /// <summary>
        /// Writing bypasses this converter while this returns false.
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
