/*
 * Reads a ProductSubProductCategory, which pairs a ProductCategoryId with a SubProductCategoryId
 * and may carry both related objects inline. Scalar fields use typed reads, and the two nested
 * objects go back through the serializer unless the JSON holds null. "UDF"-prefixed names are kept
 * as text, and others are skipped. The converter only reads.
 */
using System;
using System.Collections.Generic;
using Common.Models;
using Newtonsoft.Json;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class ProductSubProductCategory_JsonConverter : Newtonsoft.Json.JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ProductSubProductCategory));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for anything other than an object start.
            if (reader.TokenType != JsonToken.StartObject) return null;
            ProductSubProductCategory returnValue = new ProductSubProductCategory();
            string propertyName = string.Empty;
            // Each iteration handles one property. The loop ends on the object's EndObject,
            // leaving the reader where Json.NET expects.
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
	                    case "Id":
	                       returnValue.Id = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "IsDeleted":
	                       returnValue.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
	                    break;
	                    case "ProductCategoryId":
	                       // Both linking ids fall back to 0 on a JSON null, so a null id is read
	                       // as 0 rather than kept as null.
	                       returnValue.ProductCategoryId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "SortOrder":
	                       returnValue.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
	                    case "SubProductCategoryId":
	                       returnValue.SubProductCategoryId = reader.ReadAsInt32().GetValueOrDefault();
	                    break;
                    case "ProductCategory":
	                // This Read positions the reader on the value so that a JSON null can be
	                // recognized. An object is handed to the serializer, which leaves the reader
	                // on its closing token.
	                reader.Read();
	                returnValue.ProductCategory = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<ProductCategory>(reader));
	                    break;
                    case "SubProductCategory":
	                reader.Read();
	                returnValue.SubProductCategory = ((reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<SubProductCategory>(reader));
	                    break;
	default:
                    // Names matching "UDF" exactly at the start are kept as strings. Any other
                    // name is skipped along with its value.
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
            return objectType == typeof(ProductSubProductCategory);
        }


        /// <summary>
        /// False means Json.NET never calls WriteJson for this type.
        /// </summary>
        public override bool CanWrite
        {
          get { return false; }
        }
    }
}
