/*
 * Reads a ServiceTech from JSON by walking the object's properties one token at a time with
 * Newtonsoft.Json's JsonReader. ReadJson matches each property name exactly, reads scalar values
 * with the typed ReadAs helpers, and passes nested objects and lists back to the calling
 * JsonSerializer, so those go through whatever converters and settings that serializer carries.
 * Names beginning with UDF are stored as strings in UserDefinedValuesFromServer, and any other
 * unmatched name is skipped along with its whole value. CanConvert limits the converter to the
 * exact ServiceTech type, and CanWrite returning false leaves writing to the serializer's default
 * handling.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Common.Extensions;
using Common.Services;
using Newtonsoft.Json.Linq;
using Common.Constants;

namespace Common.Models.Generated
{
    /// <summary>
    /// Json.NET picks this converter when it is registered on the serializer or attached to the
    /// type and CanConvert returns true. Reading must leave the reader on the closing EndObject of
    /// the ServiceTech, which the property loop below does.
    /// </summary>
    public class ServiceTech_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Hands the value back to the serializer with ServiceTech as the declared type, so it is
        /// written from that type's contract.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ServiceTech));
        }

        /// <summary>
        /// Builds a new ServiceTech from the object the reader is positioned on. objectType and
        /// existingValue are not consulted, so a new model is returned even when the serializer
        /// offers an instance to populate.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or any token other than an object start, yields null without moving the
            // reader. The serializer can then continue from the same token.
            if (reader.TokenType != JsonToken.StartObject) return null;

            // Properties absent from the JSON keep whatever value the ServiceTech constructor
            // gives them.
            var model = new ServiceTech(); 
            string propertyName = String.Empty;
            // Each Read moves to the next property name. After the last property it lands on
            // EndObject, the condition fails and the reader is left where Json.NET expects a
            // converter to stop. If the input ends early, Read returns false and the partly filled
            // model is returned. A repeated property name is read again and overwrites the earlier
            // value.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // Matching is the ordinal, case-sensitive comparison of a C# string switch.
                // "address1" would not hit the Address1 case and would fall through to the default
                // branch.
                switch (propertyName = ((string)reader.Value).ToString())
                {
                    case "Address1":
                        model.Address1 = reader.ReadAsString();
                        break;
                    case "Address2":
                        model.Address2 = reader.ReadAsString();
                        break;
                    case "Address3":
                        model.Address3 = reader.ReadAsString();
                        break;
                    // Assigning the int? from ReadAsInt32 directly keeps a JSON null as null. The
                    // optional id properties therefore keep "not set" apart from 0.
                    case "BackupTechId":
                        model.BackupTechId = reader.ReadAsInt32();
                        break;
                    case "BillingBasis":
                        model.BillingBasis = reader.ReadAsString();
                        break;
                    // GetValueOrDefault turns a JSON null into false. Doubles and ints handled
                    // this way get 0 instead, so after reading, a null and an explicit false or 0
                    // look the same.
                    case "ChargeMileage":
                        model.ChargeMileage = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "City":
                        model.City = reader.ReadAsString();
                        break;
                    case "Country":
                        model.Country = reader.ReadAsString();
                        break;
                    case "CraftId":
                        model.CraftId = reader.ReadAsInt32();
                        break;
                    // With GetValueOrDefault, a null CreatedDateTime becomes default(DateTime),
                    // 0001-01-01 00:00:00. Parsing of date strings follows the reader's own date
                    // settings.
                    case "CreatedDateTime":
                        model.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        model.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "DivisionId":
                        model.DivisionId = reader.ReadAsInt32();
                        break;
                    case "EmailAddress":
                        model.EmailAddress = reader.ReadAsString();
                        break;
                    case "EmployeeId":
                        model.EmployeeId = reader.ReadAsInt32();
                        break;
                    // EndTime takes the nullable result directly, so a missing end time stays null
                    // rather than becoming DateTime.MinValue as CreatedDateTime would.
                    case "EndTime":
                        model.EndTime = reader.ReadAsDateTime();
                        break;
                    case "ExternalId":
                        model.ExternalId = reader.ReadAsString();
                        break;
                    case "ExternalNumber":
                        model.ExternalNumber = reader.ReadAsString();
                        break;
                    case "Id":
                        model.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsActive":
                        model.IsActive = reader.ReadAsBoolean();
                        break;
                    case "IsDeleted":
                        model.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "LaborClassId":
                        model.LaborClassId = reader.ReadAsInt32();
                        break;
                    case "LastIntegratedDateTime":
                        model.LastIntegratedDateTime = reader.ReadAsDateTime();
                        break;
                    // "Load": null reads as 0.0, the same as "Load": 0.
                    case "Load":
                        model.Load = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "MileageCost":
                        model.MileageCost = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "MinimumRate":
                        model.MinimumRate = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "Notes":
                        model.Notes = reader.ReadAsString();
                        break;
                    case "OnStaff":
                        model.OnStaff = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "OvertimeCost":
                        model.OvertimeCost = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "OvertimeFactor":
                        model.OvertimeFactor = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "OvertimeRate":
                        model.OvertimeRate = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "PayCommission":
                        model.PayCommission = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "PictureId":
                        model.PictureId = reader.ReadAsInt32();
                        break;
                    case "PORequired":
                        model.PORequired = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "PostalCode":
                        model.PostalCode = reader.ReadAsString();
                        break;
                    case "Region":
                        model.Region = reader.ReadAsString();
                        break;
                    case "RegionId":
                        model.RegionId = reader.ReadAsInt32();
                        break;
                    case "SACId":
                        model.SACId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Schedule":
                        model.Schedule = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ServiceTechName":
                        model.ServiceTechName = reader.ReadAsString();
                        break;
                    case "ServiceTechNumber":
                        model.ServiceTechNumber = reader.ReadAsString();
                        break;
                    case "SourceWarehouseId":
                        model.SourceWarehouseId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "SpecialCost":
                        model.SpecialCost = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "SpecialFactor":
                        model.SpecialFactor = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "SpecialRate":
                        model.SpecialRate = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "StandardCost":
                        model.StandardCost = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "StandardRate":
                        model.StandardRate = reader.ReadAsDouble().GetValueOrDefault();
                        break;
                    case "StartTime":
                        model.StartTime = reader.ReadAsDateTime();
                        break;
                    case "SubRegion":
                        model.SubRegion = reader.ReadAsString();
                        break;
                    case "SyncEndDateTime":
                        model.SyncEndDateTime = reader.ReadAsDateTime();
                        break;
                    case "SyncStartDateTime":
                        model.SyncStartDateTime = reader.ReadAsDateTime();
                        break;
                    case "Taxable":
                        model.Taxable = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "TechTrackerDisplayName":
                        model.TechTrackerDisplayName = reader.ReadAsString();
                        break;
                    case "TechTypeId":
                        model.TechTypeId = reader.ReadAsInt32();
                        break;
                    case "TelephoneNumber":
                        model.TelephoneNumber = reader.ReadAsString();
                        break;
                    case "TimeZoneId":
                        model.TimeZoneId = reader.ReadAsInt32();
                        break;
                    case "VanId":
                        model.VanId = reader.ReadAsInt32();
                        break;
                    case "VendorId":
                        model.VendorId = reader.ReadAsInt32();
                        break;
                    case "VistaPRCo":
                        model.VistaPRCo = reader.ReadAsInt32();
                        break;
                    case "VistaSMCo":
                        model.VistaSMCo = reader.ReadAsByte();
                        break;
                    // For related objects the reader is first advanced from the property name onto
                    // the value. A null token stores null directly. Otherwise Deserialize consumes
                    // the whole nested object and stops on its EndObject, so the loop's next Read
                    // reaches the following property name.
                    case "Attachment":
                        reader.Read();
                        model.Attachment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Attachment>(reader);
                        break;
                    // BackupTech has the same type as the model. When this converter is registered
                    // with the serializer, the nested object is read by this same ReadJson, one
                    // level deeper for each chained backup.
                    case "BackupTech":
                        reader.Read();
                        model.BackupTech = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ServiceTech>(reader);
                        break;
                    case "Craft":
                        reader.Read();
                        model.Craft = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Craft>(reader);
                        break;
                    case "DefaultDivision":
                        reader.Read();
                        model.DefaultDivision = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Division>(reader);
                        break;
                    case "DefaultRegion":
                        reader.Read();
                        model.DefaultRegion = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Region>(reader);
                        break;
                    case "Employee":
                        reader.Read();
                        model.Employee = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
                        break;
                    case "LaborClass":
                        reader.Read();
                        model.LaborClass = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<LaborClass>(reader);
                        break;
                    case "SourceWarehouse":
                        reader.Read();
                        model.SourceWarehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
                        break;
                    case "TechLocation":
                        reader.Read();
                        model.TechLocation = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<TechLocation>(reader);
                        break;
                    // Van and SourceWarehouse are both read as Warehouse objects.
                    case "Van":
                        reader.Read();
                        model.Van = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
                        break;
                    case "Vendor":
                        reader.Read();
                        model.Vendor = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Vendor>(reader);
                        break;
                    // Collections skip the explicit null check. The token after the property name,
                    // whether an array start or a null, goes straight to the serializer, which
                    // returns the list or null.
                    case "ActualTime":
                        reader.Read();
                        model.ActualTime = serializer.Deserialize<List<ActualTime>>(reader);
                        break;
                    case "AppointmentTravelLog":
                        reader.Read();
                        model.AppointmentTravelLog = serializer.Deserialize<List<AppointmentTravelLog>>(reader);
                        break;
                    case "Contract":
                        reader.Read();
                        model.Contract = serializer.Deserialize<List<Contract>>(reader);
                        break;
                    case "DeviceSession":
                        reader.Read();
                        model.DeviceSession = serializer.Deserialize<List<DeviceSession>>(reader);
                        break;
                    case "InspectionQuestionChoiceResult":
                        reader.Read();
                        model.InspectionQuestionChoiceResult = serializer.Deserialize<List<InspectionQuestionChoiceResult>>(reader);
                        break;
                    case "InspectionResult":
                        reader.Read();
                        model.InspectionResult = serializer.Deserialize<List<InspectionResult>>(reader);
                        break;
                    // InspectionResult1 takes the same element type as InspectionResult. The two
                    // are filled independently from their own JSON properties.
                    case "InspectionResult1":
                        reader.Read();
                        model.InspectionResult1 = serializer.Deserialize<List<InspectionResult>>(reader);
                        break;
                    case "PartCausingFailure":
                        reader.Read();
                        model.PartCausingFailure = serializer.Deserialize<List<PartCausingFailure>>(reader);
                        break;
                    case "TechLocationHistory":
                        reader.Read();
                        model.TechLocationHistory = serializer.Deserialize<List<TechLocationHistory>>(reader);
                        break;
                    // Unmatched names are handled here, after every explicit case has failed. That
                    // includes names differing only in letter case.
                    default:
                        // The UDF test uses the case-sensitive StartsWith(string) overload. A
                        // matching value is read with ReadAsString and stored under the full
                        // property name, so a later duplicate replaces the earlier entry. Any
                        // other unknown property is passed over by Skip, which also steps over a
                        // nested object or array so the loop stays aligned on property names.
                        if (propertyName.StartsWith("UDF"))
                            model.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                    break;
    }
}

// The reader now rests on the model's EndObject, or on the last token read if the input ended
// early.
return model;
        }

        /// <summary>
        /// Matches only the exact ServiceTech type. Derived types and other models are not routed
        /// through this converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ServiceTech);
        }

        /// <summary>
        /// Returning false makes Json.NET write ServiceTech values with its default handling
        /// instead of calling into this converter.
        /// </summary>
        public override bool CanWrite { get { return false; } }
    }
}
