/*
 * Reads one JSON object into an Inventory item in one forward pass over a Newtonsoft JsonReader,
 * switching on each property name. Forty-seven scalar keys are read with ReadAs calls, and the
 * ones assigned without GetValueOrDefault keep a JSON null. Twelve single related records go back
 * to the serializer after a null check, and seven related lists go to the serializer directly.
 * UDF-prefixed keys are kept as strings in UserDefinedValuesFromServer and unknown keys are
 * skipped. CanConvert claims only the exact Inventory type, and CanWrite is false.
 */
using Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.ComponentModel;

using System.Runtime.CompilerServices;

namespace Common.Models.Generated
{
    public class Inventory_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Would write the value with the serializer's own handling for Inventory, but CanWrite
            // is false, so Newtonsoft does not call this during serialization.
            serializer.Serialize(writer, value, typeof(Inventory));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or any token other than StartObject, returns null and the reader is not
            // moved.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var obj = new Inventory();

            var name = string.Empty;
            // The loop continues only while Read lands on a property name; on the closing
            // EndObject it exits with the reader resting there. Each case below must finish on the
            // last token of its own value, or the next Read would not reach a property name and
            // the remaining keys would be lost.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                var val = name = reader.Value.ToString();

                // Key matching is exact and case-sensitive. A key that appears twice is processed
                // twice, and the second value overwrites the first.
                switch (val)
                {
                    case "ActivityDate":
                        // A null ActivityDate becomes default(DateTime), which is
                        // DateTime.MinValue, rather than staying null, so the result alone does
                        // not show whether the JSON held null.
                        obj.ActivityDate = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "ActivityId":
                        obj.ActivityId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CommissionPercent":
                        // ReadAsDouble gives a double?, and GetValueOrDefault maps null to 0.0, so
                        // "CommissionPercent": null and "CommissionPercent": 0 both read as 0.
                        obj.CommissionPercent = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "CommissionTypeId":
                        obj.CommissionTypeId = reader.ReadAsInt32();
                        break;
                    case "Cost":
                        // Cost, Price and the ids read without GetValueOrDefault keep a JSON null,
                        // so "Cost": null leaves Cost null while "Cost": 0 sets it to 0.
                        obj.Cost = reader.ReadAsDouble();
                        break;
                    case "CostECM":
                        // CostECM and PriceECM are read as strings, not numbers.
                        obj.CostECM = reader.ReadAsString();
                        break;
                    case "CreatedDateTime":
                        obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "DefaultChecklistInspectionId":
                        obj.DefaultChecklistInspectionId = reader.ReadAsInt32();
                        break;
                    case "DefaultManufacturerName":
                        obj.DefaultManufacturerName = reader.ReadAsString();
                        break;
                    case "DefaultVendorId":
                        obj.DefaultVendorId = reader.ReadAsInt32();
                        break;
                    case "DefaultWarehouseId":
                        obj.DefaultWarehouseId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Description":
                        obj.Description = reader.ReadAsString();
                        break;
                    case "EquipmentTypeId":
                        obj.EquipmentTypeId = reader.ReadAsInt32();
                        break;
                    case "ExternalId":
                        obj.ExternalId = reader.ReadAsString();
                        break;
                    case "ExternalNumber":
                        obj.ExternalNumber = reader.ReadAsString();
                        break;
                    case "Id":
                        obj.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Information":
                        obj.Information = reader.ReadAsString();
                        break;
                    case "InventoryNumber":
                        obj.InventoryNumber = reader.ReadAsString();
                        break;
                    case "IsActive":
                        obj.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsChecklistInspectionRequired":
                        obj.IsChecklistInspectionRequired = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "JCCostTypeId":
                        obj.JCCostTypeId = reader.ReadAsInt32();
                        break;
                    case "LastIntegratedDateTime":
                        // LastIntegratedDateTime and ObsoleteDate are assigned without
                        // GetValueOrDefault, so a JSON null stays null rather than becoming
                        // DateTime.MinValue.
                        obj.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case "LinkSortDescription":
                        obj.LinkSortDescription = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Lotted":
                        obj.Lotted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ManufacturerItemNumber":
                        obj.ManufacturerItemNumber = reader.ReadAsString();
                        break;
                    case "Notes":
                        obj.Notes = reader.ReadAsString();
                        break;
                    case "Obsolete":
                        obj.Obsolete = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ObsoleteDate":
                        obj.ObsoleteDate = reader.ReadAsDateTime();
                        break;
                    case "PayCommission":
                        obj.PayCommission = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Price":
                        obj.Price = reader.ReadAsDouble();
                        break;
                    case "PriceECM":
                        obj.PriceECM = reader.ReadAsString();
                        break;
                    case "ProductCategoryId":
                        obj.ProductCategoryId = reader.ReadAsInt32();
                        break;
                    case "PurchaseUnitOfMeasureId":
                        obj.PurchaseUnitOfMeasureId = reader.ReadAsInt32();
                        break;
                    case "SalesUnitOfMeasureId":
                        obj.SalesUnitOfMeasureId = reader.ReadAsInt32();
                        break;
                    case "Serialized":
                        obj.Serialized = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ShelfLifeDays":
                        obj.ShelfLifeDays = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "SortDescription":
                        obj.SortDescription = reader.ReadAsString();
                        break;
                    case "SubProductCategoryId":
                        obj.SubProductCategoryId = reader.ReadAsInt32();
                        break;
                    case "Taxable":
                        obj.Taxable = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "UnitOfMeasureId":
                        obj.UnitOfMeasureId = reader.ReadAsInt32();
                        break;
                    case "UpdateNewEquipment":
                        obj.UpdateNewEquipment = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "VistaMatlGroup":
                        // ReadAsByte is not a JsonReader member, so this call resolves to an
                        // extension method in scope. Its result is assigned as returned, with no
                        // GetValueOrDefault step.
                        obj.VistaMatlGroup = reader.ReadAsByte();
                        break;
                    case "VolumeIndicatorId":
                        obj.VolumeIndicatorId = reader.ReadAsInt32();
                        break;
                    case "WarrantyId":
                        obj.WarrantyId = reader.ReadAsInt32();
                        break;
                    case "Weight":
                        // Weight likewise uses ReadAsFloat, an extension method rather than a
                        // JsonReader member, and assigns its result directly.
                        obj.Weight = reader.ReadAsFloat();
                        break;
                    case "DefaultChecklistInspection":
                        // Read first moves from the property name onto the value. A Null token is
                        // stored as null without calling the serializer. Anything else, normally
                        // StartObject, is read in full by serializer.Deserialize, which uses any
                        // converter registered for Inspection and finishes on the value's closing
                        // token.
                        reader.Read();
                        obj.DefaultChecklistInspection = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Inspection>(reader);
                        break;
                    case "DefaultVendor":
                        reader.Read();
                        obj.DefaultVendor = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Vendor>(reader);
                        break;
                    case "DefaultWarehouse":
                        reader.Read();
                        obj.DefaultWarehouse = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Warehouse>(reader);
                        break;
                    case "EquipmentPricing":
                        reader.Read();
                        obj.EquipmentPricing = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<EquipmentPricing>(reader);
                        break;
                    case "JCCostType":
                        reader.Read();
                        obj.JCCostType = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<JCCostType>(reader);
                        break;
                    case "ProductCategory":
                        reader.Read();
                        obj.ProductCategory = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<ProductCategory>(reader);
                        break;
                    case "PurchaseUnitOfMeasure":
                        reader.Read();
                        // PurchaseUnitOfMeasure, SalesUnitOfMeasure and UnitOfMeasure are separate
                        // keys that each deserialize to a UnitOfMeasure and fill different
                        // properties.
                        obj.PurchaseUnitOfMeasure = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<UnitOfMeasure>(reader);
                        break;
                    case "SalesUnitOfMeasure":
                        reader.Read();
                        obj.SalesUnitOfMeasure = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<UnitOfMeasure>(reader);
                        break;
                    case "SubProductCategory":
                        reader.Read();
                        obj.SubProductCategory = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<SubProductCategory>(reader);
                        break;
                    case "UnitOfMeasure":
                        reader.Read();
                        obj.UnitOfMeasure = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<UnitOfMeasure>(reader);
                        break;
                    case "VolumeIndicator":
                        reader.Read();
                        obj.VolumeIndicator = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<VolumeIndicator>(reader);
                        break;
                    case "Warranty":
                        reader.Read();
                        obj.Warranty = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Warranty>(reader);
                        break;
                    case "Equipment":
                        reader.Read();
                        // The seven list keys get no null check of their own; the token after
                        // Read, StartArray or Null, is passed straight to the serializer.
                        obj.Equipment = serializer.Deserialize<List<Equipment>>(reader);
                        break;
                    case "EquipmentPMLine":
                        reader.Read();
                        obj.EquipmentPMLine = serializer.Deserialize<List<EquipmentPMLine>>(reader);
                        break;
                    case "InventoryAttachment":
                        reader.Read();
                        obj.InventoryAttachment = serializer.Deserialize<List<InventoryAttachment>>(reader);
                        break;
                    case "InventoryWarehouse":
                        reader.Read();
                        obj.InventoryWarehouse = serializer.Deserialize<List<InventoryWarehouse>>(reader);
                        break;
                    case "PartCausingFailure":
                        reader.Read();
                        obj.PartCausingFailure = serializer.Deserialize<List<PartCausingFailure>>(reader);
                        break;
                    case "PurchaseOrderItem":
                        reader.Read();
                        obj.PurchaseOrderItem = serializer.Deserialize<List<PurchaseOrderItem>>(reader);
                        break;
                    case "SerialNumber":
                        reader.Read();
                        obj.SerialNumber = serializer.Deserialize<List<SerialNumber>>(reader);
                        break;
                    default:
                        // Stored under the full key with ReadAsString, so "UDF1": "x" sets
                        // UserDefinedValuesFromServer["UDF1"] to "x". Indexer assignment replaces
                        // any earlier value for the same key.
                        if(val.StartsWith("UDF")) // User Defined Field
                        {
                            obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
                        }
                        else // skip it
                        {
                            // Skip on a property name moves past its whole value, nested objects
                            // and arrays included, leaving the reader ready for the next property.
                            reader.Skip();
                        }
                        break;
                }
            }

            return obj;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only an exact match is accepted; subclasses of Inventory are not handled by this
            // converter.
            return objectType == typeof(Inventory);
        }

        /// <summary>
        /// Turns this converter off for output, so Inventory objects are written without going
        /// through it.
        /// </summary>
        public override bool CanWrite => false;
    }
}
