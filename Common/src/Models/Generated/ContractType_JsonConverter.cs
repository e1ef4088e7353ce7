/*
 * Builds a ContractType from a JSON object by walking its properties one token at a time and
 * assigning each known name to the matching field. Names starting with "UDF" go into
 * UserDefinedValuesFromServer, and all other names are skipped. Only reading passes through here,
 * because CanWrite is false and the serializer writes ContractType objects itself.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    public class ContractType_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(ContractType));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A JSON null or any other token that is not an object gives null without advancing
            // the reader.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new ContractType();
            var propertyName = string.Empty;
            // Each pass reads one property name, and the matching case then reads its value. The
            // loop ends on EndObject, which leaves the reader there as the serializer expects.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                // Names match case-sensitively, so "codeNumber" falls to the default branch and is
                // skipped.
                switch (propertyName) {
				case "CodeNumber":
					returnValue.CodeNumber = reader.ReadAsString();
					continue;
				case "Comments":
					returnValue.Comments = reader.ReadAsString();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "SortOrder":
					returnValue.SortOrder = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Value":
					returnValue.Value = reader.ReadAsString();
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(ContractType);
        }

        public override bool CanWrite => false;
    }
}
