/*
 * Reads a Warehouse from a JSON object: its scalar columns, three single related objects and five
 * related lists. ReadJson loops over property names and picks how to read each value. Scalars use
 * typed reader calls. Related entities get an extra Read onto the value, then a call back into the
 * serializer. Unmapped names are saved when they start with "UDF" and skipped otherwise, so the
 * reader finishes on the object's EndObject. CanConvert limits the converter to the exact
 * Warehouse type.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class Warehouse_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(Warehouse));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // A JSON null here gives a null Warehouse, and the reader stays on that token.
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      Warehouse targetObject = new Warehouse();
      string propName = string.Empty;

      // Names are matched case-sensitively by the switch, so "id" is not treated as Id and falls
      // through to the default branch.
      while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
      {
        propName = reader.Value?.ToString();

        switch (propName)
        {
          case "CreatedDateTime":
            targetObject.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
            break;
          case "CreatedUserId":
            targetObject.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "DefaultACTId":
            // DefaultACTId, DefaultSACId, VanPictureId and WarrantyId keep a JSON null as null. Id
            // and CreatedUserId instead use GetValueOrDefault and become 0.
            targetObject.DefaultACTId = reader.ReadAsInt32();
            break;
          case "DefaultSACId":
            targetObject.DefaultSACId = reader.ReadAsInt32();
            break;
          case "Description":
            targetObject.Description = (string)reader.ReadAsString();
            break;
          case "ExternalId":
            targetObject.ExternalId = (string)reader.ReadAsString();
            break;
          case "ExternalNumber":
            targetObject.ExternalNumber = (string)reader.ReadAsString();
            break;
          case "Id":
            targetObject.Id = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "IsActive":
            targetObject.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
            break;
          case "IsDeleted":
            targetObject.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
            break;
          case "IsFrozen":
            targetObject.IsFrozen = reader.ReadAsBoolean().GetValueOrDefault();
            break;
          case "IsSource":
            // IsSource likewise keeps null, while IsActive, IsDeleted, IsFrozen and WarehouseIsVan
            // turn a null into false.
            targetObject.IsSource = reader.ReadAsBoolean();
            break;
          case "LastIntegratedDateTime":
            // ReadAsDateTime already returns DateTime?, so a JSON null stays null here rather than
            // becoming DateTime.MinValue as CreatedDateTime does.
            targetObject.LastIntegratedDateTime = (DateTime?)reader.ReadAsDateTime();
            break;
          case "Notes":
            targetObject.Notes = (string)reader.ReadAsString();
            break;
          case "VanDescription":
            targetObject.VanDescription = (string)reader.ReadAsString();
            break;
          case "VanPictureId":
            targetObject.VanPictureId = reader.ReadAsInt32();
            break;
          case "VistaINCo":
            targetObject.VistaINCo = reader.ReadAsByte();
            break;
          case "WarehouseIsVan":
            targetObject.WarehouseIsVan = reader.ReadAsBoolean().GetValueOrDefault();
            break;
          case "WarehouseName":
            targetObject.WarehouseName = (string)reader.ReadAsString();
            break;
          case "WarehouseNumber":
            targetObject.WarehouseNumber = (string)reader.ReadAsString();
            break;
          case "WarrantyId":
            targetObject.WarrantyId = reader.ReadAsInt32();
            break;
          case "Attachment":
            // Read advances from the property name to the value. A Null token becomes null
            // directly; any other token goes through the serializer, so converters registered for
            // the nested type are applied.
            reader.Read();
            targetObject.Attachment = reader.TokenType == JsonToken.Null ? (Attachment)null : serializer.Deserialize<Attachment>(reader);
            break;
          case "DefaultACT":
            reader.Read();
            targetObject.DefaultACT = reader.TokenType == JsonToken.Null ? (AssetCostType)null : serializer.Deserialize<AssetCostType>(reader);
            break;
          case "Warranty":
            reader.Read();
            targetObject.Warranty = reader.TokenType == JsonToken.Null ? (Warranty)null : serializer.Deserialize<Warranty>(reader);
            break;
          case "AssetCostType":
            reader.Read();
            // The preceding Read has already placed the reader on the value. The list is
            // deserialized without a separate null check.
            targetObject.AssetCostType = serializer.Deserialize<List<AssetCostType>>(reader);
            break;
          case "Inspection":
            reader.Read();
            targetObject.Inspection = serializer.Deserialize<List<Inspection>>(reader);
            break;
          case "InventoryWarehouse":
            reader.Read();
            targetObject.InventoryWarehouse = serializer.Deserialize<List<InventoryWarehouse>>(reader);
            break;
          case "OrderSegment":
            reader.Read();
            targetObject.OrderSegment = serializer.Deserialize<List<OrderSegment>>(reader);
            break;
          case "ShipTo":
            reader.Read();
            targetObject.ShipTo = serializer.Deserialize<List<ShipTo>>(reader);
            break;
          default:
            if (propName.StartsWith("UDF"))
            {
              targetObject.UserDefinedValuesFromServer[propName] = (string)reader.ReadAsString();
            }
            else
            {
              // Skip on a property-name token moves past its whole value. An unmapped nested
              // object or array therefore cannot leave its inner property names to be read as
              // Warehouse fields.
              reader.Skip();
            }
            break;
        }
      }

      return targetObject;
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(Warehouse);

    /// <summary>
    /// Because writes do not pass through this converter, WriteJson's delegation is not reached
    /// during normal serialization.
    /// </summary>
    public override bool CanWrite => false;

  }
}
