/*
 * Reads a PurchaseOrderItem from JSON. The item carries many optional links: inventory, cost
 * types, an order segment, a unit of measure and the owning purchase order. Each link may also
 * appear as a nested object, which is read through the serializer after a null check. Scalar
 * values use typed reads; some fall back to 0 or false on null, while the optional ids, quantities
 * and bytes keep null. "UDF" properties are kept as text, other unknown names are skipped, and
 * CanWrite is false so nothing is written here.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PurchaseOrderItem_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PurchaseOrderItem));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Anything other than an object start returns null.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PurchaseOrderItem returnValue = new PurchaseOrderItem();
            string propertyName = string.Empty;
            // One property is handled per iteration, and the loop ends at EndObject. Missing
            // properties keep the values set by the constructor, and a repeated name overwrites
            // the earlier one.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch ((propertyName = reader.Value.ToString()))
                {
	                    case "CreatedDateTime":
	                       returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
	                    break;
	                    case "CreatedUserId":
	                       returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Description":
	                       returnValue.Description = reader.ReadAsString();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "InventoryId":
	                       // InventoryId, JCCostTypeId, OrderSegmentId, SMCostTypeId and
	                       // UnitOfMeasureId keep a JSON null as null. PurchaseOrderId and
	                       // LineNumber instead fall back to 0.
	                       returnValue.InventoryId = reader.ReadAsInt32();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "ItemNumber":
	                       returnValue.ItemNumber = reader.ReadAsString();
	                    break;
	                    case "JCCostTypeId":
	                       returnValue.JCCostTypeId = reader.ReadAsInt32();
	                    break;
	                    case "LineNumber":
	                       returnValue.LineNumber = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Notes":
	                       returnValue.Notes = reader.ReadAsString();
	                    break;
	                    case "OrderSegmentId":
	                       returnValue.OrderSegmentId = reader.ReadAsInt32();
	                    break;
	                    case "PurchaseOrderId":
	                       returnValue.PurchaseOrderId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Receiving":
	                       returnValue.Receiving = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "SMCostTypeId":
	                       returnValue.SMCostTypeId = reader.ReadAsInt32();
	                    break;
	                    case "UnitCost":
	                       // UnitCost and UnitCount stay nullable. A JSON integer such as 3
	                       // becomes 3.0, and null stays null.
	                       returnValue.UnitCost = reader.ReadAsDouble();
	                    break;
	                    case "UnitCount":
	                       returnValue.UnitCount = reader.ReadAsDouble();
	                    break;
	                    case "UnitOfMeasureId":
	                       returnValue.UnitOfMeasureId = reader.ReadAsInt32();
	                    break;
	                    case "VistaMatlGroup":
	                       // VistaMatlGroup, VistaPOCo and VistaSMCo are assigned without a
	                       // fallback, so a JSON null remains null.
	                       returnValue.VistaMatlGroup = reader.ReadAsByte();
	                    break;
	                    case "VistaPOCo":
	                       returnValue.VistaPOCo = reader.ReadAsByte();
	                    break;
	                    case "VistaSMCo":
	                       returnValue.VistaSMCo = reader.ReadAsByte();
	                    break;
                    case "Inventory":
	                // Each nested object follows the same steps. Read moves onto the value, a null
	                // is kept as null, and otherwise the serializer reads the object, leaving the
	                // reader on its end token.
	                reader.Read();
	                returnValue.Inventory = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Inventory>(reader));
	                    break;
                    case "JCCostType":
	                reader.Read();
	                returnValue.JCCostType = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<JCCostType>(reader));
	                    break;
                    case "OrderSegment":
	                reader.Read();
	                returnValue.OrderSegment = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<OrderSegment>(reader));
	                    break;
                    case "PurchaseOrder":
	                reader.Read();
	                returnValue.PurchaseOrder = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<PurchaseOrder>(reader));
	                    break;
                    case "SMCostType":
	                reader.Read();
	                returnValue.SMCostType = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<SMCostType>(reader));
	                    break;
                    case "UnitOfMeasure":
	                reader.Read();
	                returnValue.UnitOfMeasure = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<UnitOfMeasure>(reader));
	                    break;
	default:
                    // Only case-sensitive "UDF" names are kept as strings. Others are skipped with
                    // any nested object or array.
                    if(propertyName.StartsWith("UDF"))
					{
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else reader.Skip();
                    break;
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Matches the exact PurchaseOrderItem type only.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(PurchaseOrderItem);
        }


        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
