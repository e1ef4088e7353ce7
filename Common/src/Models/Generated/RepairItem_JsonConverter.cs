/*
 * Reads a RepairItem from a JSON object, combining scalar reads for coverage flags, dates,
 * identifiers and text with serializer calls for the linked Equipment, Order and the order,
 * segment, task and failure collections. Property names are dispatched case-sensitively, each case
 * consumes exactly its own value, and the loop ends when the object's closing brace is reached.
 * Nullable fields such as the coverage flags and repair dates stay null when the source sends
 * null, while the audit fields are forced to defaults.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads RepairItem records from JSON. Only the exact RepairItem type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class RepairItem_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(RepairItem));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new RepairItem();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "ContractLaborCoverage":
					// ReadAsBoolean leaves null as null, so a coverage flag can be true, false or
					// unstated. All four coverage flags follow this rule.
					returnValue.ContractLaborCoverage = reader.ReadAsBoolean();
					continue;
				case "ContractPartsCoverage":
					returnValue.ContractPartsCoverage = reader.ReadAsBoolean();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "DefaultOrder":
					reader.Read();
					// DefaultOrder is a collection of Order, while Order below is a single Order,
					// so the first expects an array and the second an object.
					returnValue.DefaultOrder = serializer.Deserialize<IEnumerable<Order>>(reader);
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "Description":
					returnValue.Description = reader.ReadAsString();
					continue;
				case "Equipment":
					reader.Read();
					// Reads the whole Equipment object. EquipmentId is assigned separately, so the
					// two are not checked against each other.
					returnValue.Equipment = serializer.Deserialize<Equipment>(reader);
					continue;
				case "EquipmentId":
					returnValue.EquipmentId = reader.ReadAsInt32();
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
				case "InventoryNumber":
					returnValue.InventoryNumber = reader.ReadAsString();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastIntegratedDateTime":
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
					returnValue.Order = serializer.Deserialize<Order>(reader);
					continue;
				case "OrderId":
					returnValue.OrderId = reader.ReadAsInt32();
					continue;
				case "OrderLine":
					reader.Read();
					// Each linked collection is read the same way: one Read to reach the array,
					// then one Deserialize that ends on its closing bracket.
					returnValue.OrderLine = serializer.Deserialize<IEnumerable<OrderLine>>(reader);
					continue;
				case "OrderSegment":
					reader.Read();
					returnValue.OrderSegment = serializer.Deserialize<IEnumerable<OrderSegment>>(reader);
					continue;
				case "OrderSegmentTask":
					reader.Read();
					returnValue.OrderSegmentTask = serializer.Deserialize<IEnumerable<OrderSegmentTask>>(reader);
					continue;
				case "OrderTemplateSegmentTask":
					reader.Read();
					returnValue.OrderTemplateSegmentTask = serializer.Deserialize<IEnumerable<OrderTemplateSegmentTask>>(reader);
					continue;
				case "PartCausingFailure":
					reader.Read();
					returnValue.PartCausingFailure = serializer.Deserialize<IEnumerable<PartCausingFailure>>(reader);
					continue;
				case "ReceivableItemId":
					returnValue.ReceivableItemId = reader.ReadAsInt32();
					continue;
				case "RepairEndDate":
					// RepairEndDate, RepairStartDateTime and SLADateTime all take ReadAsDateTime's
					// result directly, so a null date stays null rather than becoming
					// DateTime.MinValue.
					returnValue.RepairEndDate = reader.ReadAsDateTime();
					continue;
				case "RepairStartDateTime":
					returnValue.RepairStartDateTime = reader.ReadAsDateTime();
					continue;
				case "SLADateTime":
					returnValue.SLADateTime = reader.ReadAsDateTime();
					continue;
				case "SerialNumber":
					returnValue.SerialNumber = reader.ReadAsString();
					continue;
				case "WarrantyLaborCoverage":
					returnValue.WarrantyLaborCoverage = reader.ReadAsBoolean();
					continue;
				case "WarrantyPartsCoverage":
					returnValue.WarrantyPartsCoverage = reader.ReadAsBoolean();
					continue;
				default:
					// For "UDF_Region":"North", the entry UDF_Region maps to "North". A name like
					// "Udf1" does not match the prefix and is skipped.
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
            // Only RepairItem itself is claimed. The linked Equipment, Order and collection
            // element types are read by whatever the serializer resolves for them.
            return objectType == typeof(RepairItem);
        }

        /// <summary>
        /// With CanWrite false, Json.NET does not call WriteJson for RepairItem values.
        /// </summary>
        public override bool CanWrite => false;
    }
}
