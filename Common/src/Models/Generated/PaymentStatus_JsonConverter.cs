/*
 * Reads a PaymentStatus from JSON, setting its status flags, code fields and audit fields. The
 * Payment array is deserialized through the serializer. Unknown names are skipped unless they
 * start with "UDF", in which case their text value is kept in UserDefinedValuesFromServer. Only
 * reading is supported; WriteJson is not reached because CanWrite is false.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PaymentStatus_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PaymentStatus));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null, without reading further, when the current token is not an object
            // start.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PaymentStatus returnValue = new PaymentStatus();
            string propertyName = string.Empty;
            // The loop ends on EndObject. Each case consumes exactly its own value, so the next
            // Read lands on a property name.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch ((propertyName = reader.Value.ToString()))
                {
	                    case "Cancelled":
	                       // Cancelled, Default, Pending, Processed and Rejected are read as
	                       // separate booleans, each defaulting to false on null. The converter
	                       // does not check that only one of them is set.
	                       returnValue.Cancelled = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "CodeNumber":
	                       returnValue.CodeNumber = reader.ReadAsString();
	                    break;
	                    case "Comments":
	                       returnValue.Comments = reader.ReadAsString();
	                    break;
	                    case "CreatedDateTime":
	                       returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
	                    break;
	                    case "CreatedUserId":
	                       returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Default":
	                       returnValue.Default = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "Pending":
	                       returnValue.Pending = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "Processed":
	                       returnValue.Processed = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "Rejected":
	                       returnValue.Rejected = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "SortOrder":
	                       returnValue.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Value":
	                       returnValue.Value = reader.ReadAsString();
	                    break;
                    case "Payment":
	                // Steps onto the array token so the serializer reads the whole Payment list.
	                // The serializer returns with the reader on the array's end, ready for the
	                // next property.
	                reader.Read();
	                returnValue.Payment = serializer.Deserialize<List<Payment>>(reader);
	                    break;
	default:
                    // A case-sensitive "UDF" prefix keeps the value as a string under its full
                    // name. Any other name is skipped with all of its content.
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
            return objectType == typeof(PaymentStatus);
        }


        /// <summary>
        /// Returning false keeps Json.NET from using WriteJson for PaymentStatus.
        /// </summary>
        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
