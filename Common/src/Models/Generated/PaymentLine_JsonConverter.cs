/*
 * Reads a PaymentLine from JSON. Amounts come in as doubles and ids and flags as integers and
 * booleans. The OrderLine and Payment objects are deserialized through the serializer and are left
 * null when the JSON holds null. "UDF"-prefixed names go into UserDefinedValuesFromServer as text,
 * and other unknown names are skipped. Serialization is not handled here because CanWrite is
 * false.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PaymentLine_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PaymentLine));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for anything but an object start, including a JSON null.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PaymentLine returnValue = new PaymentLine();
            string propertyName = string.Empty;
            // Each pass reads one property name and then its value. Every value read leaves the
            // reader on that value, so the next Read lands on the following name or on EndObject.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch ((propertyName = reader.Value.ToString()))
                {
	                    case "CreatedDateTime":
	                       returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
	                    break;
	                    case "CreatedUserId":
	                       returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "DiscountAmount":
	                       // A JSON integer such as 15 is read as 15.0. A null amount becomes 0,
	                       // and the other three amounts below behave the same way.
	                       returnValue.DiscountAmount = reader.ReadAsDouble().GetValueOrDefault();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "OrderLineId":
	                       // OrderLineId keeps the nullable result, so a JSON null stays null.
	                       // PaymentId, by contrast, falls back to 0.
	                       returnValue.OrderLineId = reader.ReadAsInt32();
	                    break;
	                    case "PaymentId":
	                       returnValue.PaymentId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "TaxAmount":
	                       returnValue.TaxAmount = reader.ReadAsDouble().GetValueOrDefault();
	                    break;
	                    case "TotalAmount":
	                       returnValue.TotalAmount = reader.ReadAsDouble().GetValueOrDefault();
	                    break;
	                    case "TotalPaidAmount":
	                       returnValue.TotalPaidAmount = reader.ReadAsDouble().GetValueOrDefault();
	                    break;
                    case "OrderLine":
	                // Deserialize needs the reader on the value's start token, so this Read first
	                // moves past the name. A null value leaves OrderLine null without calling the
	                // serializer.
	                reader.Read();
	                returnValue.OrderLine = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<OrderLine>(reader));
	                    break;
                    case "Payment":
	                reader.Read();
	                returnValue.Payment = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Payment>(reader));
	                    break;
	default:
                    // Only names beginning with "UDF" (case-sensitive) are kept. Any other
                    // unrecognized property is skipped along with its whole value.
                    if(propertyName.StartsWith("UDF"))
					{
						returnValue.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
					}
					else reader.Skip();
                    break;
                }
            }
            return returnValue;
        }


        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(PaymentLine);
        }


        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
