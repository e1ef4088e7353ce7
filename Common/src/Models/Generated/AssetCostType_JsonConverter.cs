/*
 * Reads an AssetCostType from a JSON object one property at a time. Codes, comments, ids and sort
 * order are read in place. The single Warehouse object and the InventoryWarehouse and Warehouse1
 * lists go through the serializer. Unknown "UDF" names are kept as strings, and other unknown
 * names are skipped with their values. CanConvert matches only the exact type, and CanWrite
 * returning false leaves writing to the default serializer.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Common.Models;
using Common.Extensions;

namespace  Common.Models.Generated
{
    public class AssetCostType_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(AssetCostType));
        }


        /// <summary>
        /// Creates a fresh instance for each JSON object and ignores existingValue. Each case
        /// consumes one value, so the loop next sees a property name or the closing EndObject.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                AssetCostType assetCostType = new AssetCostType();

                string curPropertyName = string.Empty;

                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "CodeNumber":
                            assetCostType.CodeNumber = reader.ReadAsString();
                            break;

                        case "Comments":
                            assetCostType.Comments = reader.ReadAsString();
                            break;

                        case "CreatedDateTime":
                            assetCostType.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            assetCostType.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "GLAccountId":
                            // GLAccountId is non-nullable, so null reads as 0, whereas WarehouseId
                            // keeps null.
                            assetCostType.GLAccountId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "Id":
                            assetCostType.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsDeleted":
                            assetCostType.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "SortOrder":
                            assetCostType.SortOrder = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "Value":
                            assetCostType.Value = reader.ReadAsString();
                            break;

                        case "WarehouseId":
                            // The nullable result is assigned directly, so {"WarehouseId": null}
                            // stays null.
                            assetCostType.WarehouseId = reader.ReadAsInt32();
                            break;

                        case "Warehouse":
                            // Moves onto the value so a JSON null is caught before the serializer
                            // reads a Warehouse object.
                            reader.Read();

                            assetCostType.Warehouse = (reader.TokenType == JsonToken.Null ? (Warehouse) null : serializer.Deserialize<Warehouse>(reader));
                            break;

                        case "InventoryWarehouse":
                            reader.Read();

                            // After the preceding Read the reader is on StartArray or Null: null
                            // yields a null list and [] an empty one.
                            assetCostType.InventoryWarehouse = serializer.Deserialize<List<InventoryWarehouse>>(reader);
                            break;

                        case "Warehouse1":
                            reader.Read();

                            // Warehouse1 is a list of Warehouse and is separate from the single
                            // Warehouse above. The JSON key must match "Warehouse1" exactly.
                            assetCostType.Warehouse1 = serializer.Deserialize<List<Warehouse>>(reader);
                            break;

                        default:
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                // The key keeps the "UDF" prefix, and a value of 10 is stored as
                                // "10".
                                assetCostType.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                // Skip consumes the value of the unknown property, whatever its
                                // nesting.
                                reader.Skip();
                            }
                            break;
                    }
                }
                return assetCostType;
            }
            // A JSON null or any non-object token returns null with the reader unmoved.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type AssetCostType(not inherited types)
            return (objectType == typeof(AssetCostType));
        }

        public override bool CanWrite
        {
            get
            {
                //No special write logic, so return false to use the default Json serializer
                return false;
            }
        }
    }
}
