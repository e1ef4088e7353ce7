/*
 * Reads a PayType from JSON, including its nested JCCostType object and OrderLine array. Those two
 * are handed back to the serializer so that their own conversion rules apply. Scalar properties
 * use typed reads, "UDF" names are kept as text, and any other unknown name is skipped. The
 * converter never writes.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PayType_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PayType));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token other than an object start, including a JSON null, gives a null PayType.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PayType returnValue = new PayType();
            string propertyName = string.Empty;
            // The loop stops at the closing EndObject. Fields absent from the JSON keep the values
            // set by the PayType constructor.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                switch ((propertyName = reader.Value.ToString()))
                {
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
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "JCCostTypeId":
	                       // Unlike Id or SortOrder, JCCostTypeId keeps the nullable result, so a
	                       // JSON null stays null instead of becoming 0.
	                       returnValue.JCCostTypeId = reader.ReadAsInt32();
	                    break;
	                    case "SortOrder":
	                       returnValue.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Value":
	                       returnValue.Value = reader.ReadAsString();
	                    break;
	                    case "VistaSMCo":
	                       // A null VistaSMCo in the JSON is stored as 0.
	                       returnValue.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
	                    break;
                    case "JCCostType":
	                // The extra Read moves from the property name onto its value. The null test
	                // therefore sees the value token, and Deserialize starts at the object's
	                // opening token. When it returns, the reader sits on that object's end, ready
	                // for the next property.
	                reader.Read();
	                returnValue.JCCostType = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<JCCostType>(reader));
	                    break;
                    case "OrderLine":
	                reader.Read();
	                // There is no null test here. Whatever token follows the name is passed
	                // straight to the serializer as a List<OrderLine>.
	                returnValue.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
	                    break;
	default:
                    // A case-sensitive prefix decides which unknown names are kept as strings.
                    // Everything else is skipped together with its nested content.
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
            return objectType == typeof(PayType);
        }


        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
