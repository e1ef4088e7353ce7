/*
 * Builds an InventoryWarehouse from a JSON object by walking its properties one token at a time
 * with a Newtonsoft JsonReader. ReadJson creates an empty object and reads each property's value
 * with a typed ReadAs call. Nested AssetCostType, Inventory and Warehouse objects go back to the
 * serializer, names starting with "UDF" are kept as strings in UserDefinedValuesFromServer, and
 * any other name is skipped. CanConvert claims only InventoryWarehouse itself, and CanWrite
 * returning false keeps the converter out of writing.
 */
namespace Common.Models.Generated
{
    using System;
    using Common.Extensions;
    using Newtonsoft.Json;

    public class InventoryWarehouse_JsonConverter : JsonConverter
    {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(InventoryWarehouse));
		}

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // ReadJson is entered with the reader on the value's first token. A JSON null, or any
            // token other than an object start, returns null before anything is read.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            // Properties missing from the JSON keep whatever the InventoryWarehouse constructor
            // sets.
            InventoryWarehouse newObj = new InventoryWarehouse();
            string currentPropertyName = string.Empty;            
            // Each Read moves to the next property name, and the loop ends on the closing
            // EndObject. This holds only if every case below leaves the reader on the last token
            // of its own value; otherwise the next Read lands inside that value.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
				var propName = currentPropertyName = reader.Value.ToString();
				// A switch on a string compares ordinally and case-sensitively, so "averageCost"
				// falls to the default branch and is skipped. Because the labels use nameof, each
				// one stays equal to its property name.
				switch(propName)
				{
                    case nameof(InventoryWarehouse.AssetCostTypeId):
                        // ReadAsInt32 advances onto the value and returns null for a JSON null,
                        // which ?? turns into 0. For example, "AssetCostTypeId": 12 gives 12, and
                        // "AssetCostTypeId": null gives 0.
                        newObj.AssetCostTypeId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.AverageCost):
                        newObj.AverageCost = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.CreatedDateTime):
                        // A null date falls back to default(DateTime), which is DateTime.MinValue.
                        newObj.CreatedDateTime = reader.ReadAsDateTime() ?? default(DateTime);
                        break;
                    case nameof(InventoryWarehouse.CreatedUserId):
                        newObj.CreatedUserId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.DateOfLastSale):
                        // There is no fallback here, so a JSON null stays null instead of becoming
                        // a date.
                        newObj.DateOfLastSale = reader.ReadAsDateTime();
                        break;
                    case nameof(InventoryWarehouse.FrozenQuantity):
                        // FrozenQuantity, NetAvailable and PhysicalCount take the nullable double
                        // as is. So "FrozenQuantity": null stays null, while "AverageCost": null
                        // above becomes 0.
                        newObj.FrozenQuantity = reader.ReadAsDouble();
                        break;
                    case nameof(InventoryWarehouse.Id):
                        newObj.Id = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.InventoryId):
                        newObj.InventoryId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.IsActive):
                        // false and default(bool) are the same value, so a null IsActive or
                        // IsDeleted reads as false.
                        newObj.IsActive = reader.ReadAsBoolean() ?? false;
                        break;
                    case nameof(InventoryWarehouse.IsDeleted):
                        newObj.IsDeleted = reader.ReadAsBoolean() ?? default(bool);
                        break;
                    case nameof(InventoryWarehouse.LastCost):
                        newObj.LastCost = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.MinimumQuantity):
                        newObj.MinimumQuantity = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.NetAvailable):
                        newObj.NetAvailable = reader.ReadAsDouble();
                        break;
                    case nameof(InventoryWarehouse.NormalDeliveryTime):
                        newObj.NormalDeliveryTime = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.Notes):
                        newObj.Notes = reader.ReadAsString();
                        break;
                    case nameof(InventoryWarehouse.PhysicalCount):
                        newObj.PhysicalCount = reader.ReadAsDouble();
                        break;
                    case nameof(InventoryWarehouse.Price):
                        newObj.Price = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.PTD_Costs):
                        newObj.PTD_Costs = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.PTD_Quantity):
                        newObj.PTD_Quantity = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.PTD_Sales):
                        newObj.PTD_Sales = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.QuantityAllocated):
                        newObj.QuantityAllocated = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.QuantityLastSold):
                        newObj.QuantityLastSold = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.QuantityOnHand):
                        newObj.QuantityOnHand = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.QuantityOnOrder):
                        newObj.QuantityOnOrder = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.QuantitySold):
                        newObj.QuantitySold = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.ReceivedQuantity):
                        newObj.ReceivedQuantity = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.ReorderQuantity):
                        newObj.ReorderQuantity = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.SACId):
                        newObj.SACId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.StandardCost):
                        newObj.StandardCost = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.TagNumber):
                        newObj.TagNumber = reader.ReadAsString();
                        break;
                    case nameof(InventoryWarehouse.VendorLeadTime):
                        newObj.VendorLeadTime = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.VistaINCo):
                        // ReadAsByte is not a JsonReader method; it comes from the
                        // Common.Extensions import, and its result is stored without a fallback.
                        newObj.VistaINCo = reader.ReadAsByte();
                        break;
                    case nameof(InventoryWarehouse.WarehouseId):
                        newObj.WarehouseId = reader.ReadAsInt32() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.YTD_Costs):
                        newObj.YTD_Costs = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.YTD_Quantity):
                        newObj.YTD_Quantity = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.YTD_Sales):
                        newObj.YTD_Sales = reader.ReadAsDouble() ?? 0;
                        break;
                    case nameof(InventoryWarehouse.AssetCostType):
						// This moves the reader from the property name onto the value, because the
						// serializer starts deserializing at the current token.
						reader.Read();

						// A JSON null is handled here and leaves the reference null without
						// calling the serializer. Otherwise Deserialize reads through the nested
						// object's EndObject, which keeps the loop's position rule.
						newObj.AssetCostType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<AssetCostType>(reader);
                        break;
                    case nameof(InventoryWarehouse.Inventory):
						reader.Read();

						newObj.Inventory = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Inventory>(reader);
                        break;
                    case nameof(InventoryWarehouse.Warehouse):
						reader.Read();

						newObj.Warehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
                        break;
					default:
						// Only names that matched no case above reach this branch. An unmatched
						// name beginning with "UDF", such as "UDF_Color", is kept instead of
						// dropped.
						if (propName.StartsWith("UDF"))
						{
							// The value is read as a string and stored under the full property
							// name. This relies on the new object already holding the
							// UserDefinedValuesFromServer collection.
							newObj.UserDefinedValuesFromServer[propName] = reader.ReadAsString();
						}
						else
						{
							// On a property name, Skip moves past the whole value, including any
							// nested object or array, so unknown properties of any shape leave the
							// loop in step.
							reader.Skip();
						}
						break;
				}
            }

            // For an empty object, {}, the first Read hits EndObject and the untouched new
            // instance is returned.
            return newObj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only an exact type match counts, so a subclass of InventoryWarehouse is not claimed
            // by this converter.
            return objectType == typeof(InventoryWarehouse);
        }

        /// <summary>
        /// While this returns false, Newtonsoft does not call WriteJson, so InventoryWarehouse
        /// objects are written by the serializer's default handling.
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
