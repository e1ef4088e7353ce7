/*
 * Deserializes an Equipment record from a JSON object by reading each property name and assigning
 * the matching field. Scalar fields are parsed straight off the reader; most optional ones stay
 * nullable, and the rest collapse to 0, false or the default date. Single related records such as
 * the class, status, site, customer, warehouse and warranty are handed to the serializer or set to
 * null, and the component and child collections are read as lists. Names starting with "UDF" are
 * stored as strings in the user-defined values, and any other name is skipped. ParentEquipment,
 * ComponentEquipment and Components are Equipment themselves, so when this converter is registered
 * with the serializer, nested equipment passes back through ReadJson.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class Equipment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Equipment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token other than an opening brace returns null, with the reader left where it
            // was.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            // Fields absent from the JSON keep the values set by Equipment's parameterless
            // constructor, and existingValue is never populated.
            Equipment item = new Equipment();
            // Kept across the switch so the default branch can check the "UDF" prefix and use the
            // name as the dictionary key.
            string propertyName = string.Empty;

            // Each iteration starts on a property name and ends on the last token of that
            // property's value, so the next Read reaches the following name or the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();

                // reader.Value is still the property name here, because nothing has advanced the
                // reader since it was copied into propertyName.
                switch (reader.Value.ToString())
                {
                    case "AssetTagNumber":
                        // ReadAsString leaves a JSON null as null, so the string fields below
                        // carry nulls through unchanged.
                        item.AssetTagNumber = reader.ReadAsString();
                        break;
                    case "Attention":
                        item.Attention = reader.ReadAsString();
                        break;
                    case "ContractCrossShipCovered":
                        // The contract coverage flags stay nullable: "ContractCrossShipCovered":
                        // null keeps null, unlike IsActive or GeolocationConfirmed, which become
                        // false.
                        item.ContractCrossShipCovered = reader.ReadAsBoolean();
                        break;
                    case "ContractDepotServiceCovered":
                        item.ContractDepotServiceCovered = reader.ReadAsBoolean();
                        break;
                    case "ContractExpirationDate":
                        // ContractExpirationDate and every other date except CreatedDateTime keep
                        // a JSON null as null.
                        item.ContractExpirationDate = reader.ReadAsDateTime();
                        break;
                    case "ContractLaborCovered":
                        item.ContractLaborCovered = reader.ReadAsBoolean();
                        break;
                    case "ContractLoanerCovered":
                        item.ContractLoanerCovered = reader.ReadAsBoolean();
                        break;
                    case "ContractPartsCovered":
                        item.ContractPartsCovered = reader.ReadAsBoolean();
                        break;
                    case "ContractStatus":
                        item.ContractStatus = reader.ReadAsString();
                        break;
                    case "ContractTelephoneSupportCovered":
                        item.ContractTelephoneSupportCovered = reader.ReadAsBoolean();
                        break;
                    case "ContractTimeAndMaterialCovered":
                        item.ContractTimeAndMaterialCovered = reader.ReadAsBoolean();
                        break;
                    case "CreatedDateTime":
                        // A null CreatedDateTime becomes default(DateTime), which is
                        // DateTime.MinValue.
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "DeactivatedDateTime":
                        item.DeactivatedDateTime = reader.ReadAsDateTime();
                        break;
                    case "Description":
                        item.Description = reader.ReadAsString();
                        break;
                    case "EquipmentClassId":
                        // Reference ids such as EquipmentClassId keep null when the JSON has null,
                        // while Id, CreatedUserId and SiteId become 0.
                        item.EquipmentClassId = reader.ReadAsInt32();
                        break;
                    case "EquipmentNumber":
                        item.EquipmentNumber = reader.ReadAsString();
                        break;
                    case "EquipmentStatusId":
                        item.EquipmentStatusId = reader.ReadAsInt32();
                        break;
                    case "EquipmentTypeId":
                        item.EquipmentTypeId = reader.ReadAsInt32();
                        break;
                    case "Ext":
                        item.Ext = reader.ReadAsString();
                        break;
                    case "ExtendedLaborPeriod":
                        // ExtendedLaborPeriod and ExtendedPartsPeriod collapse null to 0, while
                        // the manufacturer warranty periods further down stay nullable.
                        item.ExtendedLaborPeriod = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "ExtendedPartsPeriod":
                        item.ExtendedPartsPeriod = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "ExtendedWarranty":
                        // ExtendedWarranty stays nullable even though its two period fields above
                        // default to 0.
                        item.ExtendedWarranty = reader.ReadAsBoolean();
                        break;
                    case "ExternalId":
                        item.ExternalId = reader.ReadAsString();
                        break;
                    case "ExternalNumber":
                        item.ExternalNumber = reader.ReadAsString();
                        break;
                    case "FirstName":
                        item.FirstName = reader.ReadAsString();
                        break;
                    case "GeocodedDateTime":
                        item.GeocodedDateTime = reader.ReadAsDateTime();
                        break;
                    case "GeolocationConfirmed":
                        item.GeolocationConfirmed = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "GeolocationSourceId":
                        item.GeolocationSourceId = reader.ReadAsInt32();
                        break;
                    case "Id":
                        // Id becomes 0 for a JSON null. A quoted number such as "12" is parsed to
                        // 12, while an object or array here makes ReadAsInt32 throw a
                        // JsonReaderException rather than being skipped.
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InServiceDate":
                        item.InServiceDate = reader.ReadAsDateTime();
                        break;
                    case "InventoryId":
                        item.InventoryId = reader.ReadAsInt32();
                        break;
                    case "InventoryNumber":
                        item.InventoryNumber = reader.ReadAsString();
                        break;
                    case "IsActive":
                        // IsActive, IsCritical and IsDeleted each read a JSON null as false.
                        item.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsCritical":
                        item.IsCritical = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "LastGPSDate":
                        item.LastGPSDate = reader.ReadAsDateTime();
                        break;
                    case "LastIntegratedDateTime":
                        item.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    case "LastName":
                        item.LastName = reader.ReadAsString();
                        break;
                    case "Latitude":
                        // Latitude and Longitude collapse null to 0.0, unlike Price and Quantity
                        // below, which keep null.
                        item.Latitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "Location":
                        item.Location = reader.ReadAsString();
                        break;
                    case "Longitude":
                        item.Longitude = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "LotNumber":
                        item.LotNumber = reader.ReadAsString();
                        break;
                    case "ManufacturerItemNumber":
                        item.ManufacturerItemNumber = reader.ReadAsString();
                        break;
                    case "ManufacturerLaborCovered":
                        item.ManufacturerLaborCovered = reader.ReadAsBoolean();
                        break;
                    case "ManufacturerLotNumber":
                        item.ManufacturerLotNumber = reader.ReadAsString();
                        break;
                    case "ManufacturerName":
                        item.ManufacturerName = reader.ReadAsString();
                        break;
                    case "ManufacturerPartsCovered":
                        item.ManufacturerPartsCovered = reader.ReadAsBoolean();
                        break;
                    case "ManufacturerSerialNumber":
                        item.ManufacturerSerialNumber = reader.ReadAsString();
                        break;
                    case "ManufacturerWarrantyLabor":
                        // ManufacturerWarrantyLabor and ManufacturerWarrantyParts keep null rather
                        // than defaulting to 0.
                        item.ManufacturerWarrantyLabor = reader.ReadAsInt32();
                        break;
                    case "ManufacturerWarrantyParts":
                        item.ManufacturerWarrantyParts = reader.ReadAsInt32();
                        break;
                    case "ManufacturerWarrantyStartDate":
                        item.ManufacturerWarrantyStartDate = reader.ReadAsDateTime();
                        break;
                    case "ManufDate":
                        item.ManufDate = reader.ReadAsDateTime();
                        break;
                    case "Notes":
                        item.Notes = reader.ReadAsString();
                        break;
                    case "OriginatingInvoiceId":
                        item.OriginatingInvoiceId = reader.ReadAsInt32();
                        break;
                    case "OriginatingShipmentLineId":
                        item.OriginatingShipmentLineId = reader.ReadAsInt32();
                        break;
                    case "ParentEquipmentId":
                        item.ParentEquipmentId = reader.ReadAsInt32();
                        break;
                    case "Phone":
                        item.Phone = reader.ReadAsString();
                        break;
                    case "Price":
                        // Price and Quantity are read as nullable doubles, so "Quantity": 2 gives
                        // 2.0 and "Quantity": null gives null.
                        item.Price = reader.ReadAsDouble();
                        break;
                    case "PurchaseDate":
                        item.PurchaseDate = reader.ReadAsDateTime();
                        break;
                    case "Quantity":
                        item.Quantity = reader.ReadAsDouble();
                        break;
                    case "Serial":
                        item.Serial = reader.ReadAsString();
                        break;
                    case "SerialNumberId":
                        item.SerialNumberId = reader.ReadAsInt32();
                        break;
                    case "ServiceLevelAgreementId":
                        item.ServiceLevelAgreementId = reader.ReadAsInt32();
                        break;
                    case "ServiceTypeId":
                        item.ServiceTypeId = reader.ReadAsInt32();
                        break;
                    case "SiteId":
                        // SiteId is collapsed to 0 on null, even though the Site object below may
                        // itself be null.
                        item.SiteId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "SoldDate":
                        item.SoldDate = reader.ReadAsDateTime();
                        break;
                    case "SoldThruCustomerId":
                        item.SoldThruCustomerId = reader.ReadAsInt32();
                        break;
                    case "SourceWarehouseId":
                        item.SourceWarehouseId = reader.ReadAsInt32();
                        break;
                    case "VistaSMCo":
                        // VistaSMCo is assigned without GetValueOrDefault, so null passes through
                        // here, unlike in the EquipmentClass converter, which collapses it to 0.
                        item.VistaSMCo = reader.ReadAsByte();
                        break;
                    case "WarrantyId":
                        item.WarrantyId = reader.ReadAsInt32();
                        break;
                    case "WarrantyIsVoid":
                        item.WarrantyIsVoid = reader.ReadAsBoolean();
                        break;
                    case "WarrantyLaborCovered":
                        // WarrantyLaborCovered and WarrantyPartsCovered turn null into false,
                        // while WarrantyIsVoid and WarrantyOverride keep null.
                        item.WarrantyLaborCovered = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "WarrantyLaborExpirationDate":
                        item.WarrantyLaborExpirationDate = reader.ReadAsDateTime();
                        break;
                    case "WarrantyOverride":
                        item.WarrantyOverride = reader.ReadAsBoolean();
                        break;
                    case "WarrantyPartsCovered":
                        item.WarrantyPartsCovered = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "WarrantyPartsExpirationDate":
                        item.WarrantyPartsExpirationDate = reader.ReadAsDateTime();
                        break;
                    case "WarrantyTypeId":
                        item.WarrantyTypeId = reader.ReadAsInt32();
                        break;
                    case "EquipmentClass":
                        // Read moves from the name onto the value, so a JSON null sets
                        // EquipmentClass to null without calling the serializer. An object is read
                        // whole, and the reader stops on its closing brace.
                        reader.Read();
                        item.EquipmentClass = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentClass>(reader);
                        break;
                    case "EquipmentStatus":
                        reader.Read();
                        item.EquipmentStatus = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentStatus>(reader);
                        break;
                    case "EquipmentType":
                        reader.Read();
                        item.EquipmentType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentPricing>(reader);
                        break;
                    case "GeolocationSource":
                        reader.Read();
                        // GeolocationSource is set only from its own property; GeolocationSourceId
                        // above is read separately, and neither is filled from the other.
                        item.GeolocationSource = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<GeolocationSource>(reader);
                        break;
                    case "Inventory":
                        reader.Read();
                        item.Inventory = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Inventory>(reader);
                        break;
                    case "ParentEquipment":
                        reader.Read();
                        // ParentEquipment goes back through the serializer as an Equipment. With
                        // this converter registered, the same ReadJson parses the parent, and a
                        // chain of parents is read depth-first.
                        item.ParentEquipment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Equipment>(reader);
                        break;
                    case "SerialNumber":
                        reader.Read();
                        item.SerialNumber = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<SerialNumber>(reader);
                        break;
                    case "ServiceLevelAgreement":
                        reader.Read();
                        item.ServiceLevelAgreement = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ServiceLevelAgreement>(reader);
                        break;
                    case "Site":
                        reader.Read();
                        // A null Site leaves SiteId as it was read, since the id and the object
                        // come from separate properties.
                        item.Site = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Site>(reader);
                        break;
                    case "SoldThruCustomer":
                        reader.Read();
                        item.SoldThruCustomer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Customer>(reader);
                        break;
                    case "SourceWarehouse":
                        reader.Read();
                        item.SourceWarehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
                        break;
                    case "Warranty":
                        reader.Read();
                        // Warranty and WarrantyType are likewise read independently of WarrantyId
                        // and WarrantyTypeId.
                        item.Warranty = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warranty>(reader);
                        break;
                    case "WarrantyType":
                        reader.Read();
                        item.WarrantyType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<WarrantyType>(reader);
                        break;
                    case "ComponentEquipment":
                        // Each collection gets a Read onto the array's opening bracket.
                        // Deserialize then reads every element and leaves the reader on the
                        // closing bracket.
                        reader.Read();
                        item.ComponentEquipment = serializer.Deserialize<List<Equipment>>(reader);
                        break;
                    case "Components":
                        reader.Read();
                        // Components and ComponentEquipment are both lists of Equipment, read the
                        // same way, with each element parsed again as an Equipment.
                        item.Components = serializer.Deserialize<List<Equipment>>(reader);
                        break;
                    case "EquipmentAttachment":
                        reader.Read();
                        // Each element is an EquipmentAttachment that may carry its own Equipment
                        // back-reference, which the serializer reads as a nested Equipment when
                        // present.
                        item.EquipmentAttachment = serializer.Deserialize<List<EquipmentAttachment>>(reader);
                        break;
                    case "EquipmentContract":
                        reader.Read();
                        item.EquipmentContract = serializer.Deserialize<List<EquipmentContract>>(reader);
                        break;
                    case "EquipmentMeter":
                        reader.Read();
                        // Each meter may carry its own Equipment, LatestMeterReading and reading
                        // lists, and all of them are read through the serializer.
                        item.EquipmentMeter = serializer.Deserialize<List<EquipmentMeter>>(reader);
                        break;
                    case "EquipmentPMLine":
                        reader.Read();
                        item.EquipmentPMLine = serializer.Deserialize<List<EquipmentPMLine>>(reader);
                        break;
                    default:
                        // A name such as "UDF3" that no case matched is stored under "UDF3" with
                        // its value from ReadAsString. The prefix is tested only after every named
                        // case, so a listed property never reaches this branch.
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip consumes the value of any other name, objects and arrays
                            // included, so fields the model does not know about are dropped and
                            // parsing moves on to the next name.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact Equipment type is claimed, so subclasses are not matched.
            return objectType == typeof(Equipment);
        }

        public override bool CanWrite
        {
            get
            {
                // With CanWrite false, Json.NET does not call WriteJson and serializes Equipment
                // through its default contract.
                return false;
            }
        }
    }
}
