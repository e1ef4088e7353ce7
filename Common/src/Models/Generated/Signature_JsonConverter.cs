/*
 * Turns a JSON object into a Signature. Scalar fields are read directly. The single Attachment
 * object and a long run of related lists, Payment plus one list per UserDefinedValue entity type,
 * are deserialized through the serializer. UDF-prefixed names are kept as strings. Every case
 * leaves the reader on the last token of its value, so the loop's next Read lands on the following
 * property name or the closing brace. Unknown names are skipped with their values, and the
 * converter is read-only because CanWrite is false.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
	public class Signature_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Signature));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Returns null for a JSON null or any other non-object token, without reading further.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
			Signature retVal = new Signature();
			string propertyName = string.Empty;
			// The loop stops at EndObject, or when Read returns false, and the method then returns
			// whatever fields were set so far.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				// propertyName mirrors key so the default branch can inspect the name when the
				// switch matches no case.
				string key = (propertyName = reader.Value.ToString());
				switch (key)
				{ 
					case "AttachmentId":
						// AttachmentId collapses a JSON null to 0, unlike the Attachment object
						// below, which stays null.
						retVal.AttachmentId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "CreatedDateTime":
						retVal.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						retVal.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Email":
						// Email and FullName take ReadAsString's result as is, so a JSON null
						// stays null rather than becoming an empty string.
						retVal.Email = reader.ReadAsString();
						break;
					case "FullName":
						retVal.FullName = reader.ReadAsString();
						break;
					case "Id":
						retVal.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						retVal.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "VistaSMCo":
						retVal.VistaSMCo = reader.ReadAsByte();
						break;
					case "Attachment":
						// Read advances from the name to the value. A Null token leaves Attachment
						// null; otherwise Deserialize reads the nested object through any
						// converter handling Attachment.
						reader.Read();
						retVal.Attachment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Attachment>(reader);
						break;
					case "Payment":
						reader.Read();
						// Unlike Attachment, list properties skip the null test and pass whatever
						// token follows straight to Deserialize.
						retVal.Payment = serializer.Deserialize<List<Payment>>(reader);
						break;
					case "UserDefinedValueAccessory":
						// The UserDefinedValue lists below all follow the same two steps: Read
						// onto the array token, then Deserialize the whole array. The element type
						// is fixed per case, so a new list needs its own case here or its key
						// falls through to Skip.
						reader.Read();
						retVal.UserDefinedValueAccessory = serializer.Deserialize<List<UserDefinedValueAccessory>>(reader);
						break;
					case "UserDefinedValueAction":
						reader.Read();
						retVal.UserDefinedValueAction = serializer.Deserialize<List<UserDefinedValueAction>>(reader);
						break;
					case "UserDefinedValueActivity":
						reader.Read();
						retVal.UserDefinedValueActivity = serializer.Deserialize<List<UserDefinedValueActivity>>(reader);
						break;
					case "UserDefinedValueActualTime":
						reader.Read();
						retVal.UserDefinedValueActualTime = serializer.Deserialize<List<UserDefinedValueActualTime>>(reader);
						break;
					case "UserDefinedValueAppointment":
						reader.Read();
						retVal.UserDefinedValueAppointment = serializer.Deserialize<List<UserDefinedValueAppointment>>(reader);
						break;
					case "UserDefinedValueCall":
						reader.Read();
						retVal.UserDefinedValueCall = serializer.Deserialize<List<UserDefinedValueCall>>(reader);
						break;
					case "UserDefinedValueCallItem":
						reader.Read();
						retVal.UserDefinedValueCallItem = serializer.Deserialize<List<UserDefinedValueCallItem>>(reader);
						break;
					case "UserDefinedValueCallLine":
						reader.Read();
						retVal.UserDefinedValueCallLine = serializer.Deserialize<List<UserDefinedValueCallLine>>(reader);
						break;
					case "UserDefinedValueContract":
						reader.Read();
						retVal.UserDefinedValueContract = serializer.Deserialize<List<UserDefinedValueContract>>(reader);
						break;
					case "UserDefinedValueContractVisit":
						reader.Read();
						retVal.UserDefinedValueContractVisit = serializer.Deserialize<List<UserDefinedValueContractVisit>>(reader);
						break;
					case "UserDefinedValueContractVisitAppointment":
						reader.Read();
						retVal.UserDefinedValueContractVisitAppointment = serializer.Deserialize<List<UserDefinedValueContractVisitAppointment>>(reader);
						break;
					case "UserDefinedValueContractVisitLine":
						reader.Read();
						retVal.UserDefinedValueContractVisitLine = serializer.Deserialize<List<UserDefinedValueContractVisitLine>>(reader);
						break;
					case "UserDefinedValueContractVisitSegment":
						reader.Read();
						retVal.UserDefinedValueContractVisitSegment = serializer.Deserialize<List<UserDefinedValueContractVisitSegment>>(reader);
						break;
					case "UserDefinedValueCustomer":
						reader.Read();
						retVal.UserDefinedValueCustomer = serializer.Deserialize<List<UserDefinedValueCustomer>>(reader);
						break;
					case "UserDefinedValueCustomerContact":
						reader.Read();
						retVal.UserDefinedValueCustomerContact = serializer.Deserialize<List<UserDefinedValueCustomerContact>>(reader);
						break;
					case "UserDefinedValueEmployee":
						reader.Read();
						retVal.UserDefinedValueEmployee = serializer.Deserialize<List<UserDefinedValueEmployee>>(reader);
						break;
					case "UserDefinedValueEquipment":
						reader.Read();
						retVal.UserDefinedValueEquipment = serializer.Deserialize<List<UserDefinedValueEquipment>>(reader);
						break;
					case "UserDefinedValueEquipmentMeter":
						reader.Read();
						retVal.UserDefinedValueEquipmentMeter = serializer.Deserialize<List<UserDefinedValueEquipmentMeter>>(reader);
						break;
					case "UserDefinedValueEquipmentMeterReading":
						reader.Read();
						// Each Deserialize call leaves the reader on the array's closing token,
						// which is why the case ends without another Read.
						retVal.UserDefinedValueEquipmentMeterReading = serializer.Deserialize<List<UserDefinedValueEquipmentMeterReading>>(reader);
						break;
					case "UserDefinedValueInspection":
						reader.Read();
						retVal.UserDefinedValueInspection = serializer.Deserialize<List<UserDefinedValueInspection>>(reader);
						break;
					case "UserDefinedValueInventory":
						reader.Read();
						retVal.UserDefinedValueInventory = serializer.Deserialize<List<UserDefinedValueInventory>>(reader);
						break;
					case "UserDefinedValueInventoryWarehouse":
						reader.Read();
						retVal.UserDefinedValueInventoryWarehouse = serializer.Deserialize<List<UserDefinedValueInventoryWarehouse>>(reader);
						break;
					case "UserDefinedValueOrder":
						reader.Read();
						retVal.UserDefinedValueOrder = serializer.Deserialize<List<UserDefinedValueOrder>>(reader);
						break;
					case "UserDefinedValueOrderLine":
						reader.Read();
						retVal.UserDefinedValueOrderLine = serializer.Deserialize<List<UserDefinedValueOrderLine>>(reader);
						break;
					case "UserDefinedValueOrderSegment":
						reader.Read();
						retVal.UserDefinedValueOrderSegment = serializer.Deserialize<List<UserDefinedValueOrderSegment>>(reader);
						break;
					case "UserDefinedValueOrderTemplate":
						reader.Read();
						retVal.UserDefinedValueOrderTemplate = serializer.Deserialize<List<UserDefinedValueOrderTemplate>>(reader);
						break;
					case "UserDefinedValueOrderTemplateAppointment":
						reader.Read();
						retVal.UserDefinedValueOrderTemplateAppointment = serializer.Deserialize<List<UserDefinedValueOrderTemplateAppointment>>(reader);
						break;
					case "UserDefinedValueOrderTemplateLine":
						reader.Read();
						retVal.UserDefinedValueOrderTemplateLine = serializer.Deserialize<List<UserDefinedValueOrderTemplateLine>>(reader);
						break;
					case "UserDefinedValueOrderTemplateSegment":
						reader.Read();
						retVal.UserDefinedValueOrderTemplateSegment = serializer.Deserialize<List<UserDefinedValueOrderTemplateSegment>>(reader);
						break;
					case "UserDefinedValuePartCausingFailure":
						reader.Read();
						retVal.UserDefinedValuePartCausingFailure = serializer.Deserialize<List<UserDefinedValuePartCausingFailure>>(reader);
						break;
					case "UserDefinedValueQuote":
						reader.Read();
						retVal.UserDefinedValueQuote = serializer.Deserialize<List<UserDefinedValueQuote>>(reader);
						break;
					case "UserDefinedValueQuoteLine":
						reader.Read();
						retVal.UserDefinedValueQuoteLine = serializer.Deserialize<List<UserDefinedValueQuoteLine>>(reader);
						break;
					case "UserDefinedValueQuoteSegment":
						reader.Read();
						retVal.UserDefinedValueQuoteSegment = serializer.Deserialize<List<UserDefinedValueQuoteSegment>>(reader);
						break;
					case "UserDefinedValueServiceTech":
						reader.Read();
						retVal.UserDefinedValueServiceTech = serializer.Deserialize<List<UserDefinedValueServiceTech>>(reader);
						break;
					case "UserDefinedValueShipTo":
						reader.Read();
						// Property order does not matter, since each case assigns independently; a
						// repeated name overwrites the earlier list with the later one.
						retVal.UserDefinedValueShipTo = serializer.Deserialize<List<UserDefinedValueShipTo>>(reader);
						break;
					case "UserDefinedValueSite":
						reader.Read();
						retVal.UserDefinedValueSite = serializer.Deserialize<List<UserDefinedValueSite>>(reader);
						break;
					case "UserDefinedValueSiteDetails":
						reader.Read();
						retVal.UserDefinedValueSiteDetails = serializer.Deserialize<List<UserDefinedValueSiteDetails>>(reader);
						break;
					case "UserDefinedValueTask":
						reader.Read();
						retVal.UserDefinedValueTask = serializer.Deserialize<List<UserDefinedValueTask>>(reader);
						break;
					case "UserDefinedValueWarehouse":
						reader.Read();
						retVal.UserDefinedValueWarehouse = serializer.Deserialize<List<UserDefinedValueWarehouse>>(reader);
						break;
					default:
						if (propertyName.StartsWith("UDF")) 
						{
						   // Only names starting with UDF, matched case-sensitively, are stored,
						   // keyed by the full name. A repeat of UDF3 overwrites the earlier
						   // entry. ReadAsString keeps numbers as text, so 5 is stored as "5".
						   retVal.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
						}
						else 
						{
							// Skip moves past the property's whole value, nested objects and
							// arrays included, so the next loop Read reaches the next name.
							reader.Skip();
						}
						break;
				}
			}
			// The returned Signature keeps constructor defaults for any property the JSON did not
			// mention.
			return retVal;
		}

		public override bool CanConvert(Type objectType)
		{
			// This is an exact type check, so only Signature itself is handled, not types derived
			// from it.
			return objectType == typeof(Signature);
		}

		public override bool CanWrite
		{
			// Returning false keeps Json.NET from calling WriteJson; Signature is written with the
			// default serializer.
			get { return false; }
		}
	}
}
