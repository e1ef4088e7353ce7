/*
 * Builds a Contract from one JSON object in a single forward pass, matching each property name
 * exactly. Most scalar fields are nullable and keep a JSON null as null. Only Id, IsDeleted and
 * the created and updated audit fields collapse null to a default value. Related records, such as
 * customer, site, region, terms, the various tasks and the previous or next contract, arrive
 * either as ids or as embedded objects. The embedded objects are deserialized through the
 * serializer, and the ids are stored as sent. UDF-prefixed names are stored as strings and the
 * rest are skipped, so the reader always ends on the object's closing token.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads Contract records from JSON. Only the exact Contract type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class Contract_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Contract));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A non-object token, JSON null included, yields a null Contract without moving the
            // reader.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Contract();
            var propertyName = string.Empty;
            // Each pass reads one property name. The case then consumes that property's value, so
            // the next Read lands on either another name or the closing EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "ActiveEndDate":
					// The schedule and period dates are nullable DateTime values, so
					// {"ActiveEndDate":null} leaves ActiveEndDate null.
					returnValue.ActiveEndDate = reader.ReadAsDateTime();
					continue;
				case "ActiveStartDate":
					returnValue.ActiveStartDate = reader.ReadAsDateTime();
					continue;
				case "BillCrossShips":
					// The coverage and billing flags are nullable, so a JSON null stays null
					// instead of becoming false. IsDeleted is the only bool that turns null into
					// false.
					returnValue.BillCrossShips = reader.ReadAsBoolean();
					continue;
				case "BillingCycle":
					returnValue.BillingCycle = reader.ReadAsInt32();
					continue;
				case "CallBackResponse":
					returnValue.CallBackResponse = reader.ReadAsInt32();
					continue;
				case "ChargeMileage":
					returnValue.ChargeMileage = reader.ReadAsBoolean();
					continue;
				case "ContactInfo":
					reader.Read();
					// Each embedded object needs this Read first so that Deserialize starts on its
					// opening token. Deserialize then leaves the reader on the object's closing
					// token.
					returnValue.ContactInfo = serializer.Deserialize<ContactInfo>(reader);
					continue;
				case "ContractAttachment":
					reader.Read();
					// ContractAttachment and EquipmentContract arrive as arrays and are stored as
					// IEnumerable values. A JSON null leaves the property null.
					returnValue.ContractAttachment = serializer.Deserialize<IEnumerable<ContractAttachment>>(reader);
					continue;
				case "ContractBillingTypeId":
					returnValue.ContractBillingTypeId = reader.ReadAsInt32();
					continue;
				case "ContractNumber":
					returnValue.ContractNumber = reader.ReadAsString();
					continue;
				case "ContractPrice":
					// The money and rate fields come through ReadAsDouble, so an integer token
					// such as 120 is stored as 120.0, and null stays null.
					returnValue.ContractPrice = reader.ReadAsDouble();
					continue;
				case "ContractStartDateTime":
					returnValue.ContractStartDateTime = reader.ReadAsDateTime();
					continue;
				case "ContractStatus":
					reader.Read();
					returnValue.ContractStatus = serializer.Deserialize<ContractStatus>(reader);
					continue;
				case "ContractStatusId":
					returnValue.ContractStatusId = reader.ReadAsInt32();
					continue;
				case "ContractTerm":
					returnValue.ContractTerm = reader.ReadAsInt32();
					continue;
				case "ContractType":
					reader.Read();
					returnValue.ContractType = serializer.Deserialize<ContractType>(reader);
					continue;
				case "ContractTypeId":
					returnValue.ContractTypeId = reader.ReadAsInt32();
					continue;
				case "CoverageStartDateTime":
					returnValue.CoverageStartDateTime = reader.ReadAsDateTime();
					continue;
				case "CreatedDateTime":
					// GetValueOrDefault turns a missing value into a default: a null
					// CreatedDateTime becomes DateTime.MinValue, and a null CreatedUserId becomes
					// 0.
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "CrossShipCovered":
					returnValue.CrossShipCovered = reader.ReadAsBoolean();
					continue;
				case "Customer":
					reader.Read();
					returnValue.Customer = serializer.Deserialize<Customer>(reader);
					continue;
				case "CustomerContact":
					reader.Read();
					returnValue.CustomerContact = serializer.Deserialize<CustomerContact>(reader);
					continue;
				case "CustomerId":
					returnValue.CustomerId = reader.ReadAsInt32();
					continue;
				case "CustomerPO":
					returnValue.CustomerPO = reader.ReadAsString();
					continue;
				case "DateTimeWritten":
					returnValue.DateTimeWritten = reader.ReadAsDateTime();
					continue;
				case "DefaultSalespersonId":
					returnValue.DefaultSalespersonId = reader.ReadAsInt32();
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "DepotServiceCovered":
					returnValue.DepotServiceCovered = reader.ReadAsBoolean();
					continue;
				case "Division":
					reader.Read();
					returnValue.Division = serializer.Deserialize<Division>(reader);
					continue;
				case "DivisionId":
					returnValue.DivisionId = reader.ReadAsInt32();
					continue;
				case "EquipmentContract":
					reader.Read();
					returnValue.EquipmentContract = serializer.Deserialize<IEnumerable<EquipmentContract>>(reader);
					continue;
				case "ExpirationDate":
					returnValue.ExpirationDate = reader.ReadAsDateTime();
					continue;
				case "ExternalId":
					returnValue.ExternalId = reader.ReadAsString();
					continue;
				case "ExternalNumber":
					returnValue.ExternalNumber = reader.ReadAsString();
					continue;
				case "Id":
					// Id is non-nullable, so {"Id":null} yields 0.
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "InstallmentAmount":
					returnValue.InstallmentAmount = reader.ReadAsDouble();
					continue;
				case "InstallmentTask":
					reader.Read();
					// InstallmentTask, NewTask, PhoneSupportTask and RenewTask are each read as a
					// separate Task object. Their ...TaskId values are stored independently, and
					// nothing checks that they match the embedded objects.
					returnValue.InstallmentTask = serializer.Deserialize<Task>(reader);
					continue;
				case "InstallmentTaskId":
					returnValue.InstallmentTaskId = reader.ReadAsInt32();
					continue;
				case "IsAdvancedPM":
					returnValue.IsAdvancedPM = reader.ReadAsBoolean();
					continue;
				case "IsAutoRenewal":
					returnValue.IsAutoRenewal = reader.ReadAsBoolean();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LaborCovered":
					returnValue.LaborCovered = reader.ReadAsBoolean();
					continue;
				case "LastInstallmentAmount":
					returnValue.LastInstallmentAmount = reader.ReadAsDouble();
					continue;
				case "LastIntegratedDateTime":
					returnValue.LastIntegratedDateTime = reader.ReadAsDateTime();
					continue;
				case "LastInvoiceDate":
					returnValue.LastInvoiceDate = reader.ReadAsDateTime();
					continue;
				case "LastPeriodEndDate":
					returnValue.LastPeriodEndDate = reader.ReadAsDateTime();
					continue;
				case "LastPeriodStartDate":
					returnValue.LastPeriodStartDate = reader.ReadAsDateTime();
					continue;
				case "LastScheduleDate":
					returnValue.LastScheduleDate = reader.ReadAsDateTime();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "LoanerCovered":
					returnValue.LoanerCovered = reader.ReadAsBoolean();
					continue;
				case "MileageRate":
					returnValue.MileageRate = reader.ReadAsDouble();
					continue;
				case "NewTask":
					reader.Read();
					returnValue.NewTask = serializer.Deserialize<Task>(reader);
					continue;
				case "NewTaskId":
					returnValue.NewTaskId = reader.ReadAsInt32();
					continue;
				case "NextContract":
					reader.Read();
					// A nested Contract goes back through the serializer, which picks the
					// converter it holds for Contract. For example, {"NextContract":{"Id":9}}
					// produces a second Contract with Id 9.
					returnValue.NextContract = serializer.Deserialize<Contract>(reader);
					continue;
				case "NextContractId":
					returnValue.NextContractId = reader.ReadAsInt32();
					continue;
				case "NextInvoiceDate":
					returnValue.NextInvoiceDate = reader.ReadAsDateTime();
					continue;
				case "NextPeriodEndDate":
					returnValue.NextPeriodEndDate = reader.ReadAsDateTime();
					continue;
				case "NextPeriodStartDate":
					returnValue.NextPeriodStartDate = reader.ReadAsDateTime();
					continue;
				case "Notes":
					returnValue.Notes = reader.ReadAsString();
					continue;
				case "OfferExpiresIn":
					returnValue.OfferExpiresIn = reader.ReadAsInt32();
					continue;
				case "OrderedBy":
					returnValue.OrderedBy = reader.ReadAsString();
					continue;
				case "OrderedById":
					returnValue.OrderedById = reader.ReadAsInt32();
					continue;
				case "PartsCovered":
					returnValue.PartsCovered = reader.ReadAsBoolean();
					continue;
				case "PhoneSupportTask":
					reader.Read();
					returnValue.PhoneSupportTask = serializer.Deserialize<Task>(reader);
					continue;
				case "PhoneSupportTaskId":
					returnValue.PhoneSupportTaskId = reader.ReadAsInt32();
					continue;
				case "PreferredTech":
					reader.Read();
					returnValue.PreferredTech = serializer.Deserialize<ServiceTech>(reader);
					continue;
				case "PreferredTechId":
					returnValue.PreferredTechId = reader.ReadAsInt32();
					continue;
				case "PreviousContract":
					reader.Read();
					// PreviousContract is read the same way. NextContractId and PreviousContractId
					// are kept as sent, even when they differ from the embedded contracts' ids.
					returnValue.PreviousContract = serializer.Deserialize<Contract>(reader);
					continue;
				case "PreviousContractId":
					returnValue.PreviousContractId = reader.ReadAsInt32();
					continue;
				case "RecordOnly":
					returnValue.RecordOnly = reader.ReadAsBoolean();
					continue;
				case "Region":
					reader.Read();
					returnValue.Region = serializer.Deserialize<Region>(reader);
					continue;
				case "RegionId":
					returnValue.RegionId = reader.ReadAsInt32();
					continue;
				case "RenewTask":
					reader.Read();
					returnValue.RenewTask = serializer.Deserialize<Task>(reader);
					continue;
				case "RenewTaskId":
					returnValue.RenewTaskId = reader.ReadAsInt32();
					continue;
				case "RenewalNumber":
					returnValue.RenewalNumber = reader.ReadAsInt32();
					continue;
				case "RollUpPrice":
					returnValue.RollUpPrice = reader.ReadAsDouble();
					continue;
				case "SACId":
					returnValue.SACId = reader.ReadAsInt32();
					continue;
				case "ServiceLevelAgreement":
					reader.Read();
					returnValue.ServiceLevelAgreement = serializer.Deserialize<ServiceLevelAgreement>(reader);
					continue;
				case "ServiceLevelAgreementId":
					returnValue.ServiceLevelAgreementId = reader.ReadAsInt32();
					continue;
				case "ShipTo":
					reader.Read();
					returnValue.ShipTo = serializer.Deserialize<ShipTo>(reader);
					continue;
				case "ShipToId":
					returnValue.ShipToId = reader.ReadAsInt32();
					continue;
				case "Site":
					reader.Read();
					returnValue.Site = serializer.Deserialize<Site>(reader);
					continue;
				case "SiteId":
					returnValue.SiteId = reader.ReadAsInt32();
					continue;
				case "SourceWarehouse":
					reader.Read();
					returnValue.SourceWarehouse = serializer.Deserialize<Warehouse>(reader);
					continue;
				case "SourceWarehouseId":
					returnValue.SourceWarehouseId = reader.ReadAsInt32();
					continue;
				case "TelephoneSupportCovered":
					returnValue.TelephoneSupportCovered = reader.ReadAsBoolean();
					continue;
				case "TelephoneSupportIncrement":
					returnValue.TelephoneSupportIncrement = reader.ReadAsInt32();
					continue;
				case "TelephoneSupportRate":
					returnValue.TelephoneSupportRate = reader.ReadAsDouble();
					continue;
				case "Terms":
					reader.Read();
					returnValue.Terms = serializer.Deserialize<Terms>(reader);
					continue;
				case "TermsId":
					returnValue.TermsId = reader.ReadAsInt32();
					continue;
				case "TimeAndMaterialCovered":
					returnValue.TimeAndMaterialCovered = reader.ReadAsBoolean();
					continue;
				default:
					// Names match only with the exact case-sensitive prefix UDF. For example,
					// {"UDF3":true} stores the string form of the boolean under the key "UDF3".
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip consumes the whole value, including nested arrays and objects, so
						// unknown properties never unbalance the reader.
						reader.Skip();
					}
					break;
                }
            }

            // A repeated property overwrites the earlier value, because each case assigns its
            // field directly.
            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            // Only the exact Contract type matches. A derived contract type gets no custom read
            // from this converter.
            return objectType == typeof(Contract);
        }

        public override bool CanWrite => false;
    }
}
