/*
 * Reads a PaymentMethod from a JSON object by walking its properties and assigning each known one
 * with a typed read; no nested objects are involved. Names beginning with "UDF" are kept as text
 * in UserDefinedValuesFromServer. Any other unrecognized name is skipped together with its value.
 * Writing falls back to the serializer because CanWrite is false.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PaymentMethod_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PaymentMethod));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A non-object token, such as a JSON null, produces null.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PaymentMethod returnValue = new PaymentMethod();
            string propertyName = string.Empty;
            // The loop runs until the reader reaches something other than a property name,
            // normally the object's EndObject. Missing properties keep their constructor defaults.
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
	                    case "Description":
	                       returnValue.Description = reader.ReadAsString();
	                    break;
	                    case "EnabledInField":
	                       // EnabledInField, IsCash, IsCheck, IsDeleted and IsEFT each read as
	                       // false when the JSON value is null. The flags are set independently,
	                       // so nothing here prevents more than one of them from being true.
	                       returnValue.EnabledInField = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsCash":
	                       returnValue.IsCash = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "IsCheck":
	                       returnValue.IsCheck = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "IsEFT":
	                       returnValue.IsEFT = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "SortOrder":
	                       returnValue.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Value":
	                       returnValue.Value = reader.ReadAsString();
	                    break;
	default:
                    // A numeric UDF value such as 12 is stored as the string "12". Names without
                    // the exact "UDF" prefix are skipped.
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


        /// <summary>
        /// Matches only the exact PaymentMethod type, not types derived from it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(PaymentMethod);
        }


        /// <summary>
        /// Because this returns false, Json.NET does not call WriteJson when serializing
        /// PaymentMethod.
        /// </summary>
        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
