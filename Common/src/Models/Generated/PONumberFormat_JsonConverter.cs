/*
 * Builds a PONumberFormat from a JSON object one property at a time. Each known name gets a typed
 * read, names starting with "UDF" are stored as text in UserDefinedValuesFromServer, and any other
 * property is skipped. Writing is left to the serializer because CanWrite is false.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class PONumberFormat_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(PONumberFormat));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, an array or a scalar returns null here, and no token is consumed.
            if (reader.TokenType != JsonToken.StartObject) return null;
            PONumberFormat returnValue = new PONumberFormat();
            string propertyName = string.Empty;
            // The loop ends on EndObject, which leaves the reader on the object's closing token as
            // Json.NET expects. Properties absent from the JSON keep their constructor values, and
            // a repeated name overwrites the earlier value.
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
	                       // A JSON null becomes the default DateTime. The Int32 and Boolean reads
	                       // below fall back to 0 and false the same way.
	                       returnValue.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
	                    break;
	                    case "CreatedUserId":
	                       returnValue.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Description":
	                       returnValue.Description = reader.ReadAsString();
	                    break;
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "SortOrder":
	                       returnValue.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Value":
	                       returnValue.Value = reader.ReadAsString();
	                    break;
	default:
                    // The prefix test is case-sensitive. "UDFArea" is kept under that exact key,
                    // while "udfArea" goes to Skip, which also discards any nested object or
                    // array.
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
            return objectType == typeof(PONumberFormat);
        }


        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
