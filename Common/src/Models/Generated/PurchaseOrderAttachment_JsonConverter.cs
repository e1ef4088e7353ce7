/*
 * Reads a PurchaseOrderAttachment, which links an AttachmentId to a PurchaseOrderId and may
 * include the Attachment and PurchaseOrder objects inline. Ids, flags and dates use typed reads
 * with 0, false or the default DateTime on null. Nested objects go through the serializer, "UDF"
 * names are stored as text, and other names are skipped. Writing is not handled.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PurchaseOrderAttachment_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PurchaseOrderAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A non-object token, including JSON null, gives null.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PurchaseOrderAttachment returnValue = new PurchaseOrderAttachment();
            string propertyName = string.Empty;
            // Continues until EndObject, so missing properties keep their constructor values.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch ((propertyName = reader.Value.ToString()))
                {
	                    case "AttachmentId":
	                       // A JSON null AttachmentId is stored as 0.
	                       returnValue.AttachmentId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "CreatedDateTime":
	                       returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
	                    break;
	                    case "CreatedUserId":
	                       returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "PurchaseOrderId":
	                       returnValue.PurchaseOrderId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
                    case "Attachment":
	                // Advances onto the value first. A null leaves Attachment null; otherwise the
	                // serializer reads the whole object and stops on its end token.
	                reader.Read();
	                returnValue.Attachment = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Attachment>(reader));
	                    break;
                    case "PurchaseOrder":
	                reader.Read();
	                returnValue.PurchaseOrder = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<PurchaseOrder>(reader));
	                    break;
	default:
                    // "UDF"-prefixed names, compared case-sensitively, are kept as strings.
                    // Anything else is skipped with its content.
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
            return objectType == typeof(PurchaseOrderAttachment);
        }


        /// <summary>
        /// Returning false keeps WriteJson out of serialization.
        /// </summary>
        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
