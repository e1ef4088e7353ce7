/*
 * Reads a SiteDetails record, which ties a Site to a Details entry and optionally an Attachment,
 * from a JSON object. Scalars are read directly and the three related objects go through the
 * serializer. UDF-prefixed properties are kept as strings and anything else is skipped. CanWrite
 * is false, so the serializer never uses this class for output.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	public class SiteDetails_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( SiteDetails ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new SiteDetails();
			var currentPropertyName = string.Empty;
			while( reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName )
			{
				switch( currentPropertyName = reader.Value.ToString() )
				{
					case "AttachmentId":
						// AttachmentId stays nullable, so a JSON null is kept as null here.
						// DetailsId and SiteId collapse a null to 0.
						item.AttachmentId = reader.ReadAsInt32();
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
					case "DetailsId":
						item.DetailsId = reader.ReadAsInt32().GetValueOrDefault();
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
						// Deserializing through the serializer applies its settings and any
						// converter it holds for Attachment, Details or Site.
						item.Attachment = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Attachment>( reader );
						break;
					case "Details":
						reader.Read();
						item.Details = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Details>( reader );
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
							reader.Skip();
						}
						break;
				}
			}
			return item;
		}
		public override bool CanConvert( System.Type objectType )
		{
			// The match is on the exact type only; a subclass of SiteDetails is not handled here.
			return objectType == typeof( SiteDetails );
		}
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
