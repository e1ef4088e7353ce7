/*
 * Reads one JSON object into a new Call, matching each property name against the cases below and
 * storing its value. Related records such as the customer, site, assigned employee, priority and
 * related order arrive as nested objects and are handed to the serializer. CallAttachment and
 * CallLine arrive as arrays and are read into collections, so any converters registered for those
 * types are applied in turn. Scalars are read with the ReadAs method for their type, UDF names are
 * kept as strings and everything else is skipped. The method returns at the object's EndObject.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Common.Models.Generated
{
    /// <summary>
    /// Reads Call records from JSON. Only the exact Call type is claimed, and writing is left
    /// to the serializer's default handling.
    /// </summary>
    public class Call_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            serializer.Serialize(writer, value, typeof(Call));
        }

        /// <summary>
        /// Neither existingValue nor objectType is used; every call returns a new Call or null.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // Only a StartObject is read into a Call. For a JSON null the method returns null and
            // leaves that token as the one consumed.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var returnValue = new Call();
            var propertyName = string.Empty;
            // Each pass reads one property name, and the loop ends when the next token is the
            // object's EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName) {
                propertyName = reader.Value.ToString();
                switch (propertyName) {
				case "Address1":
					returnValue.Address1 = reader.ReadAsString();
					continue;
				case "Address2":
					returnValue.Address2 = reader.ReadAsString();
					continue;
				case "Address3":
					returnValue.Address3 = reader.ReadAsString();
					continue;
				case "AssignedDateTime":
					returnValue.AssignedDateTime = reader.ReadAsDateTime();
					continue;
				case "AssignedTo":
					// Each nested case first steps onto the value token, so Deserialize sees the
					// nested object's StartObject, or a null that gives a null AssignedTo.
					reader.Read();
					returnValue.AssignedTo = serializer.Deserialize<Employee>(reader);
					continue;
				case "AssignedToId":
					returnValue.AssignedToId = reader.ReadAsInt32();
					continue;
				case "CallAttachment":
					reader.Read();
					// The value here is a JSON array; the serializer builds the collection, and
					// each element goes through whatever converter it has for CallAttachment.
					returnValue.CallAttachment = serializer.Deserialize<IEnumerable<CallAttachment>>(reader);
					continue;
				case "CallLine":
					reader.Read();
					returnValue.CallLine = serializer.Deserialize<IEnumerable<CallLine>>(reader);
					continue;
				case "CallNumber":
					returnValue.CallNumber = reader.ReadAsString();
					continue;
				case "CallPriority":
					reader.Read();
					returnValue.CallPriority = serializer.Deserialize<CallPriority>(reader);
					continue;
				case "CallPriorityId":
					returnValue.CallPriorityId = reader.ReadAsInt32();
					continue;
				case "CallRegion":
					reader.Read();
					// CallRegion is a Region object, while Region further down is a plain string;
					// they are separate members.
					returnValue.CallRegion = serializer.Deserialize<Region>(reader);
					continue;
				case "CallRegionId":
					returnValue.CallRegionId = reader.ReadAsInt32();
					continue;
				case "CallResolution":
					reader.Read();
					returnValue.CallResolution = serializer.Deserialize<CallResolution>(reader);
					continue;
				case "CallResolutionId":
					returnValue.CallResolutionId = reader.ReadAsInt32();
					continue;
				case "CallStatusId":
					returnValue.CallStatusId = reader.ReadAsInt32();
					continue;
				case "CallType":
					reader.Read();
					returnValue.CallType = serializer.Deserialize<CallType>(reader);
					continue;
				case "CallTypeId":
					returnValue.CallTypeId = reader.ReadAsInt32();
					continue;
				case "City":
					returnValue.City = reader.ReadAsString();
					continue;
				case "ClosedDateTime":
					returnValue.ClosedDateTime = reader.ReadAsDateTime();
					continue;
				case "Country":
					returnValue.Country = reader.ReadAsString();
					continue;
				case "CreatedDateTime":
					// GetValueOrDefault turns a JSON null into DateTime.MinValue here and for
					// LastUpdatedDateTime, and into 0 or false for CreatedUserId, Id, IsDeleted
					// and LastUpdatedUserId.
					returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "CreatedOrigin":
					reader.Read();
					returnValue.CreatedOrigin = serializer.Deserialize<CreatedOrigin>(reader);
					continue;
				case "CreatedOriginId":
					returnValue.CreatedOriginId = reader.ReadAsInt32();
					continue;
				case "CreatedUserId":
					returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "Customer":
					reader.Read();
					returnValue.Customer = serializer.Deserialize<Customer>(reader);
					continue;
				case "CustomerContact":
					reader.Read();
					returnValue.CustomerContact = serializer.Deserialize<CustomerContact>(reader);
					continue;
				case "CustomerContactId":
					returnValue.CustomerContactId = reader.ReadAsInt32();
					continue;
				case "CustomerId":
					returnValue.CustomerId = reader.ReadAsInt32();
					continue;
				case "CustomerPO":
					returnValue.CustomerPO = reader.ReadAsString();
					continue;
				case "DeletedDateTime":
					returnValue.DeletedDateTime = reader.ReadAsDateTime();
					continue;
				case "Division":
					reader.Read();
					returnValue.Division = serializer.Deserialize<Division>(reader);
					continue;
				case "DivisionId":
					returnValue.DivisionId = reader.ReadAsInt32();
					continue;
				case "Email":
					returnValue.Email = reader.ReadAsString();
					continue;
				case "Exclude":
					// Exclude and Finalized stay nullable, so a JSON null sets them to null rather
					// than false.
					returnValue.Exclude = reader.ReadAsBoolean();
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
				case "Finalized":
					returnValue.Finalized = reader.ReadAsBoolean();
					continue;
				case "Id":
					// A JSON null gives Id the value 0, and when Id is absent the value a new Call
					// starts with remains.
					returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "IsDeleted":
					returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					continue;
				case "LastIntegratedDateTime":
					returnValue.LastIntegratedDateTime = reader.ReadAsDateTime();
					continue;
				case "LastUpdatedDateTime":
					returnValue.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					continue;
				case "LastUpdatedUserId":
					returnValue.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					continue;
				case "OwningGroup":
					returnValue.OwningGroup = reader.ReadAsString();
					continue;
				case "Payment":
					reader.Read();
					returnValue.Payment = serializer.Deserialize<Payment>(reader);
					continue;
				case "PaymentId":
					returnValue.PaymentId = reader.ReadAsInt32();
					continue;
				case "Phone":
					returnValue.Phone = reader.ReadAsString();
					continue;
				case "PostalCode":
					returnValue.PostalCode = reader.ReadAsString();
					continue;
				case "Reason":
					reader.Read();
					returnValue.Reason = serializer.Deserialize<Reason>(reader);
					continue;
				case "ReasonId":
					returnValue.ReasonId = reader.ReadAsInt32();
					continue;
				case "Region":
					returnValue.Region = reader.ReadAsString();
					continue;
				case "RelatedOrder":
					reader.Read();
					// RelatedOrder is an Order object, while RelatedQuoteId and RelatedRMAId
					// arrive only as ids, with no nested record read.
					returnValue.RelatedOrder = serializer.Deserialize<Order>(reader);
					continue;
				case "RelatedOrderId":
					returnValue.RelatedOrderId = reader.ReadAsInt32();
					continue;
				case "RelatedQuoteId":
					returnValue.RelatedQuoteId = reader.ReadAsInt32();
					continue;
				case "RelatedRMAId":
					returnValue.RelatedRMAId = reader.ReadAsInt32();
					continue;
				case "Site":
					reader.Read();
					returnValue.Site = serializer.Deserialize<Site>(reader);
					continue;
				case "SiteId":
					returnValue.SiteId = reader.ReadAsInt32();
					continue;
				case "SubRegion":
					returnValue.SubRegion = reader.ReadAsString();
					continue;
				case "WaitingForId":
					returnValue.WaitingForId = reader.ReadAsInt32();
					continue;
				default:
					// For example, a property UDF12 is stored under the key UDF12 as the string
					// from ReadAsString.
					if (propertyName.StartsWith("UDF")) {
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else {
						// Skip passes over any value, scalar or nested, so an unknown property
						// never leaves the reader out of step.
						reader.Skip();
					}
					// This break ends the switch only; the while loop goes on to the next
					// property.
					break;
                }
            }

            return returnValue;
        }

        public override bool CanConvert(Type objectType) {
            return objectType == typeof(Call);
        }

        public override bool CanWrite => false;
    }
}
