/*
 * Reads a UserDefinedValueSiteDetails from a JSON object without reflection, switching on each
 * property name in turn. Scalars go straight into the matching property, and SiteDetails,
 * Signature, UserDefinedField and UserDefinedListValue are passed back to the serializer as nested
 * objects. Properties whose names start with UDF are captured as strings in the item's
 * dynamic-value dictionary; the rest are skipped. CanWrite is false, so output uses the
 * serializer's normal handling.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueSiteDetails_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueSiteDetails) );
		}

		/// <summary>
		/// Requires the reader on the object's opening token. Each pass of the loop reads one name
		/// and then exactly one value, so the next Read lands on a name or the closing brace.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Returns null for a JSON null or any token that does not open an object.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueSiteDetails item = new UserDefinedValueSiteDetails( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// A JSON null becomes the default value, so a null CreatedUserId is stored
						// as 0.
						item.CreatedDateTime = reader.ReadAsDateTime( ) ?? default(DateTime);
						break;
					case "CreatedUserId":
						item.CreatedUserId = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "Id":
						item.Id = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "IsDeleted":
						item.IsDeleted = reader.ReadAsBoolean( ) ?? default(bool);
						break;
					case "RecordId":
						item.RecordId = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "SignatureId":
						// Nullable, so a JSON null stays null.
						item.SignatureId = reader.ReadAsInt32( );
						break;
					case "UserDefinedFieldId":
						item.UserDefinedFieldId = reader.ReadAsInt32( ) ?? default(int);
						break;
					case "UserDefinedListValueId":
						item.UserDefinedListValueId = reader.ReadAsInt32( );
						break;
					case "Value":
						item.Value = reader.ReadAsString( );
						break;
					case "Signature":
						// Moving to the value first lets a null be detected; a non-null value is
						// consumed in full by Deserialize.
						reader.Read( );
						item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Signature>(reader);
						break;
					case "SiteDetails":
						reader.Read( );
						item.SiteDetails = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.SiteDetails>(reader);
						break;
					case "UserDefinedField":
						reader.Read( );
						item.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.UserDefinedField>(reader);
						break;
					case "UserDefinedListValue":
						reader.Read( );
						item.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.UserDefinedListValue>(reader);
						break;
					default:
						//this is a dynamic property so it is stored in a special dictionary
						if ( propName.StartsWith( "UDF" ) ) {
							// Stored as a string under the full name, for example UDF7; a later
							// duplicate replaces it.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Skip consumes the entire value, including any nested object or
							// array.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Claims only this exact type.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueSiteDetails );
		}

		/// <summary>
		/// With false, the serializer never routes writing through WriteJson.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}
	}
}
