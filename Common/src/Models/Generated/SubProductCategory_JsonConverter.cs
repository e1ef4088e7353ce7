/*
 * Reads a SubProductCategory from a JSON object into a new instance. It copies the lookup fields
 * and deserializes the Inventory and ProductSubProductCategory collections through the serializer.
 * UDF-prefixed properties are kept as strings and any other unknown property is skipped. Output
 * falls back to the serializer's defaults.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	public class SubProductCategory_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( SubProductCategory ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new SubProductCategory();
			var currentPropertyName = string.Empty;
			while( reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName )
			{
				switch( currentPropertyName = reader.Value.ToString() )
				{
					case "CodeNumber":
						item.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						item.Comments = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Id":
						item.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "SortOrder":
						item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Value":
						item.Value = reader.ReadAsString();
						break;
					case "Inventory":
						reader.Read();
						// The Read puts the reader on the array start so the serializer consumes
						// the whole collection, leaving the reader on its EndArray.
						item.Inventory = serializer.Deserialize<System.Collections.Generic.List<Inventory>>( reader );
						break;
					case "ProductSubProductCategory":
						reader.Read();
						item.ProductSubProductCategory = serializer.Deserialize<System.Collections.Generic.List<ProductSubProductCategory>>( reader );
						break;
					default:
						// The prefix test is case-sensitive, so "udf_x" falls through to Skip
						// instead of being stored.
						if( currentPropertyName.StartsWith( "UDF" ) )
						{
							item.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
						}
						else
						{
							reader.Skip();
						}
						break;
				}
			}
			// An object with no properties, {}, still returns a new SubProductCategory with
			// default values.
			return item;
		}
		public override bool CanConvert( System.Type objectType )
		{
			return objectType == typeof( SubProductCategory );
		}
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
