/*
 * Builds a Region from a JSON object, reading its names, numbers, audit fields and integration
 * stamps directly and delegating every related collection and the parent region to the serializer.
 * Region refers to itself through ChildRegion and ParentRegion, so nested Region values also go
 * through the serializer, which routes them back to this converter if it is registered there. The
 * loop reads names until the object closes, so each nested call must consume its whole value
 * before the next name is read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads Region records from JSON. Only the exact Region type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class Region_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Region));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // When this converter handles a nested Region, a JSON null there also ends here and
            // yields null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Region();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Call":
					reader.Read();
					returnValue.Call = serializer.Deserialize<IEnumerable<Call>>(reader);
					continue;
				case "ChildRegion":
					// ChildRegion is read as a sequence of Region, which Json.NET fills as a
					// List<Region> for the IEnumerable<Region> target.
					reader.Read();
					returnValue.ChildRegion = serializer.Deserialize<IEnumerable<Region>>(reader);
					continue;
				case "Contract":
					reader.Read();
					returnValue.Contract = serializer.Deserialize<IEnumerable<Contract>>(reader);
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
				case "Employee":
					reader.Read();
					returnValue.Employee = serializer.Deserialize<IEnumerable<Employee>>(reader);
					continue;
				case "EmployeeRegion":
					reader.Read();
					returnValue.EmployeeRegion = serializer.Deserialize<IEnumerable<EmployeeRegion>>(reader);
					continue;
				case "ExternalId":
					returnValue.ExternalId = reader.ReadAsString();
					continue;
				case "ExternalNumber":
					returnValue.ExternalNumber = reader.ReadAsString();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastIntegratedDateTime":
					// LastIntegratedDateTime keeps null, while the created and last-updated stamps
					// are forced to DateTime.MinValue on null.
					returnValue.LastIntegratedDateTime = reader.ReadAsDateTime();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Notes":
					returnValue.Notes = reader.ReadAsString();
					continue;
				case "Order":
					reader.Read();
					returnValue.Order = serializer.Deserialize<IEnumerable<Order>>(reader);
					continue;
				case "ParentRegion":
					// Advances to the parent object so Deserialize reads it whole. A parent that
					// itself carries ParentRegion nests one call deeper per level.
					reader.Read();
					returnValue.ParentRegion = serializer.Deserialize<Region>(reader);
					continue;
				case "ParentRegionId":
					// ParentRegionId is read separately from ParentRegion, so a payload can carry
					// either, both or neither.
					returnValue.ParentRegionId = reader.ReadAsInt32();
					continue;
				case "RegionName":
					returnValue.RegionName = reader.ReadAsString();
					continue;
				case "RegionNumber":
					returnValue.RegionNumber = reader.ReadAsString();
					continue;
				case "ServiceTech":
					reader.Read();
					returnValue.ServiceTech = serializer.Deserialize<IEnumerable<ServiceTech>>(reader);
					continue;
				case "ShipTo":
					reader.Read();
					returnValue.ShipTo = serializer.Deserialize<IEnumerable<ShipTo>>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skipping keeps the reader aligned for any property not listed above,
						// whatever the size of its value.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(Region);
        }

        public override bool CanWrite => false;
    }
}
