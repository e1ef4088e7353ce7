/*
 * Reads a PurchaseOrder from JSON, filling scalar fields with typed reads. The Order,
 * PurchaseOrderPayTerms and Vendor objects and the PurchaseOrderAttachment and PurchaseOrderItem
 * arrays are deserialized through the serializer, so each nested type uses its own conversion.
 * "UDF" names are kept as text in UserDefinedValuesFromServer, and other unknown names are
 * skipped. Only reading is supported.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PurchaseOrder_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PurchaseOrder));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null or any non-object token yields null.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PurchaseOrder returnValue = new PurchaseOrder();
            string propertyName = string.Empty;
            // The loop ends on EndObject. Nested reads leave the reader on their own closing
            // token, so the loop continues with the next property.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch ((propertyName = reader.Value.ToString()))
                {
	                    case "Completed":
	                       // Completed and IsDeleted read as false when the JSON value is null.
	                       returnValue.Completed = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "CreatedDateTime":
	                       returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
	                    break;
	                    case "CreatedUserId":
	                       returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Description":
	                       returnValue.Description = reader.ReadAsString();
	                    break;
	                    case "ExpectedDate":
	                       // ExpectedDate and PurchaseOrderDate keep a JSON null as null, unlike
	                       // CreatedDateTime, which becomes the default DateTime.
	                       returnValue.ExpectedDate = reader.ReadAsDateTime();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "LineCount":
	                       // LineCount is taken from the JSON as sent and is not computed from the
	                       // PurchaseOrderItem array read below.
	                       returnValue.LineCount = reader.ReadAsInt32();
	                    break;
	                    case "Notes":
	                       returnValue.Notes = reader.ReadAsString();
	                    break;
	                    case "OrderId":
	                       returnValue.OrderId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "PurchaseOrderDate":
	                       returnValue.PurchaseOrderDate = reader.ReadAsDateTime();
	                    break;
	                    case "PurchaseOrderNumber":
	                       returnValue.PurchaseOrderNumber = reader.ReadAsString();
	                    break;
	                    case "PurchaseOrderPayTermsId":
	                       returnValue.PurchaseOrderPayTermsId = reader.ReadAsInt32();
	                    break;
	                    case "VendorId":
	                       returnValue.VendorId = reader.ReadAsInt32();
	                    break;
	                    case "VistaPOCo":
	                       returnValue.VistaPOCo = reader.ReadAsByte();
	                    break;
	                    case "VistaSMCo":
	                       returnValue.VistaSMCo = reader.ReadAsByte();
	                    break;
                    case "Order":
	                // Each single nested object is checked for null after the reader moves onto
	                // its value. Only an actual object is passed to the serializer.
	                reader.Read();
	                returnValue.Order = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Order>(reader));
	                    break;
                    case "PurchaseOrderPayTerms":
	                reader.Read();
	                returnValue.PurchaseOrderPayTerms = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<PurchaseOrderPayTerms>(reader));
	                    break;
                    case "Vendor":
	                reader.Read();
	                returnValue.Vendor = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Vendor>(reader));
	                    break;
                    case "PurchaseOrderAttachment":
	                reader.Read();
	                // The two arrays are read without a null check. The serializer builds each
	                // List from the array and converts every element with whatever it uses for
	                // that element type.
	                returnValue.PurchaseOrderAttachment = serializer.Deserialize<List<PurchaseOrderAttachment>>(reader);
	                    break;
                    case "PurchaseOrderItem":
	                reader.Read();
	                returnValue.PurchaseOrderItem = serializer.Deserialize<List<PurchaseOrderItem>>(reader);
	                    break;
	default:
                    // A case-sensitive "UDF" prefix keeps the value as a string under its full
                    // name. All other unrecognized properties are skipped.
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
            return objectType == typeof(PurchaseOrder);
        }


        /// <summary>
        /// Because this is false, Json.NET never routes PurchaseOrder serialization through
        /// WriteJson.
        /// </summary>
        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
