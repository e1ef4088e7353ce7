/*
 * Reads a SiteAttachment, a link between a Site and an Attachment, from a JSON object into a new
 * instance. It copies the ids and audit fields, and it deserializes the two related objects
 * through the serializer unless they are null. It stores UDF-prefixed values by name and skips
 * unknown properties; writing falls back to the serializer's defaults.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	public class SiteAttachment_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( SiteAttachment ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new SiteAttachment();
			var currentPropertyName = string.Empty;
			while( reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName )
			{
				switch( currentPropertyName = reader.Value.ToString() )
				{
					case "AttachmentId":
						// ReadAsInt32 advances to the value and returns a nullable int, so a JSON
						// null here becomes 0 rather than an error.
						item.AttachmentId = reader.ReadAsInt32().GetValueOrDefault();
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
					case "SiteId":
						item.SiteId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Attachment":
						reader.Read();
						// A null token is left as null without calling the serializer. Otherwise
						// the serializer reads the whole nested object and stops on its EndObject.
						item.Attachment = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Attachment>( reader );
						break;
					case "Site":
						reader.Read();
						item.Site = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Site>( reader );
						break;
					default:
						if( currentPropertyName.StartsWith( "UDF" ) )
						{
							item.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skip consumes the property's entire value, nested objects or arrays
							// included, so the next Read lands on the following property name.
							reader.Skip();
						}
						break;
				}
			}
			return item;
		}
		public override bool CanConvert( System.Type objectType )
		{
			return objectType == typeof( SiteAttachment );
		}
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
