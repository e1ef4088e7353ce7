/*
 * Builds an SMCostType from a JSON object by pulling one property at a time from a Newtonsoft
 * JsonReader. Because CanWrite is false, writing is left to the serializer's default handling.
 * ReadJson copies the scalar fields with the typed ReadAs calls. It hands the JCCostType object
 * and the four child lists back to the serializer, keeps UDF-prefixed names as text, and skips any
 * other name.
 */
#pragma warning disable 1591

namespace Common.Models.Generated
{
	using Common.Extensions;

	public class SMCostType_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson( Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer )
		{
			serializer.Serialize( writer, value, typeof( SMCostType ) );
		}
		public override object ReadJson( Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer )
		{
			// A JSON null, or any token that is not an object start, yields null. existingValue is
			// ignored, so each call returns a new SMCostType.
			if( reader.TokenType != Newtonsoft.Json.JsonToken.StartObject ) return null;
			var item = new SMCostType();
			var currentPropertyName = string.Empty;
			// The loop stops on the first token that is not a property name, normally the object's
			// EndObject. That leaves the reader on the object's last token, where the serializer
			// resumes after a converter.
			while( reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName )
			{
				switch( currentPropertyName = reader.Value.ToString() )
				{
					case "Category":
						item.Category = reader.ReadAsString();
						break;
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
					case "JCCostTypeId":
						item.JCCostTypeId = reader.ReadAsInt32();
						break;
					case "SortOrder":
						item.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Value":
						item.Value = reader.ReadAsString();
						break;
					case "VistaSMCo":
						item.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
						break;
					case "JCCostType":
						reader.Read();
						// The extra Read moves onto the value so a JSON null can be caught before
						// the serializer is asked to build a JCCostType from it.
						item.JCCostType = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<JCCostType>( reader );
						break;
					case "OrderLine":
						reader.Read();
						item.OrderLine = serializer.Deserialize<System.Collections.Generic.List<OrderLine>>( reader );
						break;
					case "PurchaseOrderItem":
						reader.Read();
						item.PurchaseOrderItem = serializer.Deserialize<System.Collections.Generic.List<PurchaseOrderItem>>( reader );
						break;
					case "Resource":
						reader.Read();
						item.Resource = serializer.Deserialize<System.Collections.Generic.List<Resource>>( reader );
						break;
					case "Task":
						reader.Read();
						item.Task = serializer.Deserialize<System.Collections.Generic.List<Task>>( reader );
						break;
					default:
						// For example "UDF_Color": "Red" is stored under the key "UDF_Color" with
						// the value "Red".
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
			return objectType == typeof( SMCostType );
		}
		public override bool CanWrite => false;
	}
}

#pragma warning restore 1591
