/*
 * Reads a ProductCategory from a JSON object, assigning each recognized property with a typed
 * read. The ProductSubProductCategory array is deserialized through the serializer. "UDF"-prefixed
 * properties are kept as text in UserDefinedValuesFromServer, and other unknown ones are skipped.
 * CanWrite is false, so writing is left to the serializer.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class ProductCategory_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ProductCategory));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null or any other non-object token yields null.
            if (reader.TokenType != JsonToken.StartObject) return null;
            ProductCategory returnValue = new ProductCategory();
            string propertyName = string.Empty;
            // Reads property by property until EndObject. Absent properties keep the
            // ProductCategory constructor's values.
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
	                    case "SortOrder":
	                       returnValue.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "Value":
	                       returnValue.Value = reader.ReadAsString();
	                    break;
	                    case "VistaMatlGroup":
	                       // VistaMatlGroup is assigned without GetValueOrDefault, so a JSON null
	                       // stays null, whereas Id and SortOrder become 0.
	                       returnValue.VistaMatlGroup = reader.ReadAsByte();
	                    break;
                    case "ProductSubProductCategory":
	                // Moves onto the array token, then lets the serializer build the list. There
	                // is no null check before this call.
	                reader.Read();
	                returnValue.ProductSubProductCategory = serializer.Deserialize<List<ProductSubProductCategory>>(reader);
	                    break;
	default:
                    // "UDF" names, matched case-sensitively, are stored as strings. All other
                    // unknown names are skipped with any nested value.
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
        /// Only the exact ProductCategory type is converted.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ProductCategory);
        }


        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
