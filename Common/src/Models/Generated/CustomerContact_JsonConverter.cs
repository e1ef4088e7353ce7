/*
 * Reads a CustomerContact from a JSON object. Contact details, flags and ids come from the values
 * that follow their names. The Customer and ShipTo references are deserialized as single objects,
 * and the Call, ContactInfo, Contract, CustomerContactAttachment and Order arrays as lists. Names
 * starting with "UDF" go to UserDefinedValuesFromServer as strings, and every other unlisted name
 * is skipped. CanWrite is false, so the serializer never calls WriteJson when writing.
 */
using System;
using Newtonsoft.Json;
using Common.Extensions;

using System.Collections.Generic;

namespace Common.Models.Generated
{
    public class CustomerContact_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(CustomerContact));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // Any token other than StartObject, such as a JSON null, yields a null contact.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new CustomerContact();
            var propertyName = string.Empty;
            // A name that appears twice is read twice, and the later value overwrites the earlier
            // one in the field.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "CustomerId":
					returnValue.CustomerId = (int?)reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Email":
					returnValue.Email = reader.ReadAsString();
					continue;
				case "Ext":
					returnValue.Ext = reader.ReadAsString();
					continue;
				case "FirstName":
					returnValue.FirstName = reader.ReadAsString();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDefault":
					// IsDefault, ReceiveTechTrackerEmail and ReceiveTechTrackerText each map a
					// JSON null to false through GetValueOrDefault.
					returnValue.IsDefault = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastName":
					returnValue.LastName = reader.ReadAsString();
					continue;
				case "Location":
					returnValue.Location = reader.ReadAsString();
					continue;
				case "Notes":
					returnValue.Notes = reader.ReadAsString();
					continue;
				case "Phone":
					returnValue.Phone = reader.ReadAsString();
					continue;
				case "ReceiveTechTrackerEmail":
					returnValue.ReceiveTechTrackerEmail = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "ReceiveTechTrackerText":
					returnValue.ReceiveTechTrackerText = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "ShipToId":
					// ShipToId keeps the nullable result, so a JSON null stays null here, unlike
					// Id above, which becomes 0.
					returnValue.ShipToId = reader.ReadAsInt32();
					continue;
				case "SMSNumber":
					returnValue.SMSNumber = reader.ReadAsString();
					continue;
				case "Title":
					returnValue.Title = reader.ReadAsString();
					continue;
				case "VistaContactKey":
					returnValue.VistaContactKey = reader.ReadAsString();
					continue;
				case "VistaSMCo":
					// VistaSMCo takes the result as read, with no default applied.
					returnValue.VistaSMCo = reader.ReadAsByte();
					continue;
				case "Customer":
					// For a single reference, null is assigned directly, and an object is
					// deserialized through the serializer with its own settings and converters.
					reader.Read();
					returnValue.Customer = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Customer>(reader);
					continue;
				case "ShipTo":
					reader.Read();
					returnValue.ShipTo = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ShipTo>(reader);
					continue;
				case "Call":
					// Lists have no Null check; the serializer itself returns null for a JSON null
					// and otherwise builds a List from the array.
					reader.Read();
					returnValue.Call = serializer.Deserialize<List<Call>>(reader);
					continue;
				case "ContactInfo":
					reader.Read();
					returnValue.ContactInfo = serializer.Deserialize<List<ContactInfo>>(reader);
					continue;
				case "Contract":
					reader.Read();
					returnValue.Contract = serializer.Deserialize<List<Contract>>(reader);
					continue;
				case "CustomerContactAttachment":
					reader.Read();
					returnValue.CustomerContactAttachment = serializer.Deserialize<List<CustomerContactAttachment>>(reader);
					continue;
				case "Order":
					reader.Read();
					returnValue.Order = serializer.Deserialize<List<Order>>(reader);
					continue;
				default:
					if (propertyName.StartsWith("UDF")) {
						// A property such as "UDF3": 12 is stored under the key "UDF3" as the text
						// "12".
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						reader.Skip();
					}
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            // The type test is exact equality, so derived types are not converted here.
            return objectType == typeof(CustomerContact);
        }

        public override bool CanWrite => false;
    }
}
