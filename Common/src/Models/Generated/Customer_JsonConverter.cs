/*
 * Reads a Customer from a JSON object in one forward pass. Address, contact, credit and sales
 * fields are set from the values after their names. Seven single references (BillTo, CustomerType,
 * Division, ShipToDefault, SiteDefault, StatementFrequency, Terms) are deserialized as objects,
 * and the CustomerAttachment, CustomerContact, JobPhase, Payment and ShipTo arrays as lists. Names
 * starting with "UDF" are stored as strings, and every other unlisted name is skipped. CanWrite is
 * false, so the serializer writes Customers itself.
 */
using System;
using Newtonsoft.Json;
using Common.Extensions;

using System.Collections.Generic;

namespace Common.Models.Generated
{
    public class Customer_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Customer));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A null or non-object token yields null and leaves the reader where it was.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Customer();
            var propertyName = string.Empty;
            // Properties may arrive in any order, since each is dispatched by name. A name seen
            // twice is read again, and the later value wins.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "AccountDate":
					// AccountDate is always given a value: a JSON null becomes DateTime.MinValue,
					// whereas DateOfLastSale and LastIntegratedDateTime below keep null.
					returnValue.AccountDate = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "Address1":
					returnValue.Address1 = reader.ReadAsString();
					continue;
				case "Address2":
					returnValue.Address2 = reader.ReadAsString();
					continue;
				case "Address3":
					returnValue.Address3 = reader.ReadAsString();
					continue;
				case "Attention":
					returnValue.Attention = reader.ReadAsString();
					continue;
				case "BillToId":
					// BillToId stores the nullable result unchanged, and the BillTo object is read
					// independently from its own property.
					returnValue.BillToId = reader.ReadAsInt32();
					continue;
				case "City":
					returnValue.City = reader.ReadAsString();
					continue;
				case "Country":
					returnValue.Country = reader.ReadAsString();
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "CreditBalance":
					// ReadAsDouble takes a number or a numeric string. CreditBalance turns a null
					// into 0, while CreditLimit, DiscountPercent and OpenOrderAmount keep null.
					returnValue.CreditBalance = reader.ReadAsDouble().GetValueOrDefault();
					continue;
				case "CreditHold":
					returnValue.CreditHold = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "CreditLimit":
					returnValue.CreditLimit = reader.ReadAsDouble();
					continue;
				case "CustomerName":
					returnValue.CustomerName = reader.ReadAsString();
					continue;
				case "CustomerNumber":
					returnValue.CustomerNumber = reader.ReadAsString();
					continue;
				case "CustomerTypeId":
					returnValue.CustomerTypeId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "DateOfLastSale":
					returnValue.DateOfLastSale = reader.ReadAsDateTime();
					continue;
				case "DiscountPercent":
					returnValue.DiscountPercent = reader.ReadAsDouble();
					continue;
				case "DivisionId":
					// DivisionId, LanguageId, ShipToDefaultId and SiteDefaultId likewise keep null
					// when the JSON holds null.
					returnValue.DivisionId = reader.ReadAsInt32();
					continue;
				case "Email":
					returnValue.Email = reader.ReadAsString();
					continue;
				case "ExemptNumber":
					returnValue.ExemptNumber = reader.ReadAsString();
					continue;
				case "Ext":
					returnValue.Ext = reader.ReadAsString();
					continue;
				case "ExternalId":
					returnValue.ExternalId = reader.ReadAsString();
					continue;
				case "ExternalNumber":
					returnValue.ExternalNumber = reader.ReadAsString();
					continue;
				case "Fax":
					returnValue.Fax = reader.ReadAsString();
					continue;
				case "FinanceCharge":
					// Each boolean flag read through GetValueOrDefault, such as FinanceCharge and
					// ForcePO, becomes false when the JSON holds null.
					returnValue.FinanceCharge = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "ForcePO":
					returnValue.ForcePO = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsActive":
					returnValue.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LanguageId":
					returnValue.LanguageId = reader.ReadAsInt32();
					continue;
				case "LastIntegratedDateTime":
					returnValue.LastIntegratedDateTime = reader.ReadAsDateTime();
					continue;
				case "LinkSortName":
					returnValue.LinkSortName = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "Notes":
					returnValue.Notes = reader.ReadAsString();
					continue;
				case "OpenOrderAmount":
					returnValue.OpenOrderAmount = reader.ReadAsDouble();
					continue;
				case "OvertimeAuthorized":
					returnValue.OvertimeAuthorized = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "Phone":
					returnValue.Phone = reader.ReadAsString();
					continue;
				case "PostalCode":
					returnValue.PostalCode = reader.ReadAsString();
					continue;
				case "PTD_Costs":
					// The period-to-date and year-to-date totals turn a null into 0, so
					// "PTD_Sales": null sets PTD_Sales to 0.
					returnValue.PTD_Costs = reader.ReadAsDouble().GetValueOrDefault();
					continue;
				case "PTD_Sales":
					returnValue.PTD_Sales = reader.ReadAsDouble().GetValueOrDefault();
					continue;
				case "Region":
					returnValue.Region = reader.ReadAsString();
					continue;
				case "ShipToDefaultId":
					returnValue.ShipToDefaultId = reader.ReadAsInt32();
					continue;
				case "SiteDefaultId":
					returnValue.SiteDefaultId = reader.ReadAsInt32();
					continue;
				case "SortName":
					returnValue.SortName = reader.ReadAsString();
					continue;
				case "StatementFrequencyId":
					returnValue.StatementFrequencyId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "SubRegion":
					returnValue.SubRegion = reader.ReadAsString();
					continue;
				case "Taxable":
					returnValue.Taxable = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "TermsId":
					returnValue.TermsId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Territory":
					returnValue.Territory = reader.ReadAsString();
					continue;
				case "VistaCustGroup":
					// The Vista byte fields keep the value as read, with no default applied.
					returnValue.VistaCustGroup = reader.ReadAsByte();
					continue;
				case "VistaJCCo":
					returnValue.VistaJCCo = reader.ReadAsByte();
					continue;
				case "VistaSMCo":
					returnValue.VistaSMCo = reader.ReadAsByte();
					continue;
				case "YTD_Costs":
					returnValue.YTD_Costs = reader.ReadAsDouble().GetValueOrDefault();
					continue;
				case "YTD_Sales":
					returnValue.YTD_Sales = reader.ReadAsDouble().GetValueOrDefault();
					continue;
				case "BillTo":
					// BillTo and SiteDefault are both read as Site, and ShipToDefault as ShipTo.
					// Each Null token is assigned as null without calling the serializer.
					reader.Read();
					returnValue.BillTo = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Site>(reader);
					continue;
				case "CustomerType":
					// The nested CustomerType is read by the serializer, which applies whatever
					// converter it has registered for that type.
					reader.Read();
					returnValue.CustomerType = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<CustomerType>(reader);
					continue;
				case "Division":
					reader.Read();
					returnValue.Division = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Division>(reader);
					continue;
				case "ShipToDefault":
					reader.Read();
					returnValue.ShipToDefault = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ShipTo>(reader);
					continue;
				case "SiteDefault":
					reader.Read();
					returnValue.SiteDefault = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Site>(reader);
					continue;
				case "StatementFrequency":
					reader.Read();
					returnValue.StatementFrequency = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<StatementFrequency>(reader);
					continue;
				case "Terms":
					reader.Read();
					returnValue.Terms = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Terms>(reader);
					continue;
				case "CustomerAttachment":
					// For arrays, the reader is moved onto StartArray and the serializer builds
					// the list, leaving the reader on EndArray for the loop's next Read.
					reader.Read();
					returnValue.CustomerAttachment = serializer.Deserialize<List<CustomerAttachment>>(reader);
					continue;
				case "CustomerContact":
					reader.Read();
					returnValue.CustomerContact = serializer.Deserialize<List<CustomerContact>>(reader);
					continue;
				case "JobPhase":
					reader.Read();
					returnValue.JobPhase = serializer.Deserialize<List<JobPhase>>(reader);
					continue;
				case "Payment":
					reader.Read();
					returnValue.Payment = serializer.Deserialize<List<Payment>>(reader);
					continue;
				case "ShipTo":
					// ShipTo is a list here, while ShipToDefault above is a single ShipTo. Both
					// names are matched exactly, so neither case catches the other.
					reader.Read();
					returnValue.ShipTo = serializer.Deserialize<List<ShipTo>>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						// A UDF whose JSON value is null stores null under its name.
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Unknown names, including known ones in a different case such as
						// "customerName", end up here and their values are dropped.
						reader.Skip();
					}
					break;
                }
            }

            // Fields whose names never appeared keep the values the new Customer starts with.
            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            // An exact type test, so only Customer itself is converted, not derived types.
            return objectType == typeof(Customer);
        }

        public override bool CanWrite => false;
    }
}
