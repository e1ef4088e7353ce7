/*
 * Builds a CompanyUserRole from one JSON object: its audit fields, its CompanyId, CompanyUserId
 * and RoleId, and the embedded Company, CompanyUser and Role objects. The ids and the nested
 * objects are read independently, and nothing checks that they agree. A CompanyId of 3 is kept
 * even if the embedded Company carries another id. Names are matched only exactly. Unmatched names
 * either go to the UDF store or are skipped with their whole value.
 */
using System;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads CompanyUserRole records from JSON. Only the exact CompanyUserRole type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class CompanyUserRole_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CompanyUserRole));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CompanyUserRole();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Company":
					// The extra Read moves from the property name to the value's first token.
					// Deserialize then consumes the whole nested object, and a JSON null here
					// leaves Company null.
					reader.Read();
					returnValue.Company = serializer.Deserialize<Company>(reader);
					continue;
				case "CompanyId":
					// The link ids stay nullable, so an explicit null remains null. By contrast, a
					// null Id or CreatedUserId becomes 0.
					returnValue.CompanyId = reader.ReadAsInt32();
					continue;
				case "CompanyUser":
					reader.Read();
					returnValue.CompanyUser = serializer.Deserialize<CompanyUser>(reader);
					continue;
				case "CompanyUserId":
					returnValue.CompanyUserId = reader.ReadAsInt32();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Role":
					reader.Read();
					returnValue.Role = serializer.Deserialize<Role>(reader);
					continue;
				case "RoleId":
					returnValue.RoleId = reader.ReadAsInt32();
					continue;
				default:
					// The prefix test is case-sensitive: "UDF7" is stored under that exact key,
					// while "udf7" falls through to Skip.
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
            return objectType == typeof(CompanyUserRole);
        }

        public override bool CanWrite => false;
    }
}
