/*
 * Reads a Resource from a JSON object, filling rates, costs, factors, flags and identifiers with
 * typed reads and handing the ResourceCategory, RevenueCode, SMCostType and EMRR values to the
 * serializer. Every cost, rate and factor field receives ReadAsDouble's result without a default,
 * so a null in the source arrives as null instead of zero. The loop ends at the object's closing
 * brace, and the filled instance is returned.
 */
using System;
using System.Collections.Generic;
using Common.Extensions;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads Resource records from JSON. Only the exact Resource type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class Resource_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Resource));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Resource();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "BillingBasis":
					returnValue.BillingBasis = reader.ReadAsString();
					continue;
				case "ChargeMileage":
					// ChargeMileage and the other optional flags (IsActive, PORequired, Schedule,
					// Taxable) are read without a default, unlike IsDeleted, which becomes false
					// on null.
					returnValue.ChargeMileage = reader.ReadAsBoolean();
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
				case "Description":
					returnValue.Description = reader.ReadAsString();
					continue;
				case "EMRR":
					reader.Read();
					// EMRR is read as a collection, which Json.NET materialises as a list for the
					// IEnumerable<EMRR> target before it is assigned.
					returnValue.EMRR = serializer.Deserialize<IEnumerable<EMRR>>(reader);
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsActive":
					returnValue.IsActive = reader.ReadAsBoolean();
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
				case "MileageCost":
					// A value of 12.5 is stored as 12.5. An integer token like 12 is also accepted
					// by ReadAsDouble and stored as 12.0.
					returnValue.MileageCost = reader.ReadAsDouble();
					continue;
				case "MinimumRate":
					returnValue.MinimumRate = reader.ReadAsDouble();
					continue;
				case "OvertimeCost":
					returnValue.OvertimeCost = reader.ReadAsDouble();
					continue;
				case "OvertimeFactor":
					returnValue.OvertimeFactor = reader.ReadAsDouble();
					continue;
				case "OvertimeRate":
					returnValue.OvertimeRate = reader.ReadAsDouble();
					continue;
				case "PORequired":
					returnValue.PORequired = reader.ReadAsBoolean();
					continue;
				case "ResourceCategory":
					reader.Read();
					// The reader is moved onto the ResourceCategory object so the serializer reads
					// it whole and stops on its closing brace. RevenueCode and SMCostType below
					// follow the same two-step pattern.
					returnValue.ResourceCategory = serializer.Deserialize<ResourceCategory>(reader);
					continue;
				case "ResourceCategoryId":
					returnValue.ResourceCategoryId = reader.ReadAsInt32();
					continue;
				case "ResourceNumber":
					returnValue.ResourceNumber = reader.ReadAsString();
					continue;
				case "RevenueCode":
					reader.Read();
					returnValue.RevenueCode = serializer.Deserialize<RevenueCode>(reader);
					continue;
				case "RevenueCodeId":
					returnValue.RevenueCodeId = reader.ReadAsInt32();
					continue;
				case "SMCostType":
					reader.Read();
					returnValue.SMCostType = serializer.Deserialize<SMCostType>(reader);
					continue;
				case "SMCostTypeId":
					returnValue.SMCostTypeId = reader.ReadAsInt32();
					continue;
				case "Schedule":
					returnValue.Schedule = reader.ReadAsBoolean();
					continue;
				case "SpecialCost":
					returnValue.SpecialCost = reader.ReadAsDouble();
					continue;
				case "SpecialFactor":
					returnValue.SpecialFactor = reader.ReadAsDouble();
					continue;
				case "SpecialRate":
					returnValue.SpecialRate = reader.ReadAsDouble();
					continue;
				case "StandardCost":
					returnValue.StandardCost = reader.ReadAsDouble();
					continue;
				case "StandardRate":
					returnValue.StandardRate = reader.ReadAsDouble();
					continue;
				case "Taxable":
					returnValue.Taxable = reader.ReadAsBoolean();
					continue;
				case "VendorId":
					returnValue.VendorId = reader.ReadAsInt32();
					continue;
				case "VistaEMCo":
					// ReadAsByte is not a JsonReader member. Since Common.Extensions is the only
					// added import in this file, the call resolves to an extension method, and
					// that method's null and range handling decide what VistaEMCo and VistaEMGroup
					// receive.
					returnValue.VistaEMCo = reader.ReadAsByte();
					continue;
				case "VistaEMGroup":
					returnValue.VistaEMGroup = reader.ReadAsByte();
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip reads past the unmatched value in full: on a primitive it advances
						// one token, and on an object or array it advances to the closing token.
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Matches Resource by identity, so types derived from it fall back to other converters or
        /// the default contract.
        /// </summary>
        public override bool CanConvert(Type objectType) {
            return objectType == typeof(Resource);
        }

        public override bool CanWrite => false;
    }
}
