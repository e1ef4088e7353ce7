/*
 * Reads a Specialty lookup entry, holding a code, value, sort order and optional length, from a
 * JSON object. Fields are copied directly from the reader, UDF-prefixed properties are kept as
 * strings, and anything else is skipped. Serialization is left to the serializer's defaults.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	public class Specialty_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( Specialty ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new Specialty();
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
					case "SpecialtyLength":
						// SpecialtyLength is the only nullable field here; a JSON null stays null.
						item.SpecialtyLength = reader.ReadAsInt32();
						break;
					case "Value":
						item.Value = reader.ReadAsString();
						break;
					default:
						if( currentPropertyName.StartsWith( "UDF" ) )
						{
							// ReadAsString returns text for a string value and a textual form for
							// a plain number or boolean.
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
			// Only the exact Specialty type is claimed by this converter.
			return objectType == typeof( Specialty );
		}
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
