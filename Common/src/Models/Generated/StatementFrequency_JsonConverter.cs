/*
 * Reads a StatementFrequency lookup entry from a JSON object, field by field. It sets code, value,
 * sort order, comments and audit fields, keeps UDF-prefixed properties as strings, and skips
 * unknown names. Serialization uses the serializer's default handling.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	public class StatementFrequency_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( StatementFrequency ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			// A null or non-object token returns null without building a StatementFrequency.
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new StatementFrequency();
			var currentPropertyName = string.Empty;
			// Every case consumes exactly one value, so each loop Read moves to the next property
			// name or to the closing EndObject.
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
					default:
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
			return item;
		}
		public override bool CanConvert( System.Type objectType )
		{
			return objectType == typeof( StatementFrequency );
		}
		/// <summary>
		/// With CanWrite false, the serializer never calls WriteJson for this type.
		/// </summary>
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
