/*
 * Builds a ContactInfo from one JSON object, reading its own scalar fields and the related objects
 * that come embedded with it. ContactInfoType and CustomerContact are single nested objects.
 * Contract and Order arrive as arrays and are stored as IEnumerable values. Each nested value is
 * handed to the serializer, so any converter it has for those types does that work, and then the
 * loop carries on with the next property. Matching is by exact name; UDF-prefixed names are stored
 * as strings, and the rest are skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads ContactInfo records from JSON. Only the exact ContactInfo type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class ContactInfo_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(ContactInfo));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new ContactInfo();
            var propertyName = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "ContactInfoType":
					// The reader must sit on the value's first token before Deserialize is called.
					// Afterwards the reader is left on the nested value's last token, which the
					// loop's next Read steps past.
					reader.Read();
					returnValue.ContactInfoType = serializer.Deserialize<ContactInfoType>(reader);
					continue;
				case "ContactInfoTypeId":
					// ContactInfoTypeId and CustomerContactId are read separately from the
					// embedded objects, so either can be present without the other.
					returnValue.ContactInfoTypeId = reader.ReadAsInt32();
					continue;
				case "Contract":
					reader.Read();
					// A JSON array here becomes an IEnumerable of Contract, and a JSON null leaves
					// Contract null.
					returnValue.Contract = serializer.Deserialize<IEnumerable<Contract>>(reader);
					continue;
				case "CreatedDateTime":
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "CustomerContact":
					reader.Read();
					returnValue.CustomerContact = serializer.Deserialize<CustomerContact>(reader);
					continue;
				case "CustomerContactId":
					returnValue.CustomerContactId = reader.ReadAsInt32();
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "ExternalId":
					returnValue.ExternalId = reader.ReadAsString();
					continue;
				case "ExternalNumber":
					returnValue.ExternalNumber = reader.ReadAsString();
					continue;
				case "Id":
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastIntegratedDateTime":
					// LastIntegratedDateTime and DeletedDateTime keep a JSON null as null.
					// CreatedDateTime and LastUpdatedDateTime turn null into DateTime.MinValue.
					returnValue.LastIntegratedDateTime = reader.ReadAsDateTime();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Order":
					reader.Read();
					returnValue.Order = serializer.Deserialize<IEnumerable<Order>>(reader);
					continue;
				case "Value":
					returnValue.Value = reader.ReadAsString();
					continue;
				default:
					// Only names that begin with the exact case-sensitive text UDF are kept. Their
					// values are read as strings and stored under the full property name.
					if (propertyName.StartsWith("UDF")) {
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
            return objectType == typeof(ContactInfo);
        }

        public override bool CanWrite => false;
    }
}
