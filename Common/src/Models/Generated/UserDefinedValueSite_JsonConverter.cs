/*
 * Deserializes a JSON object into a UserDefinedValueSite, reading properties in whatever order
 * they arrive. Typed fields are parsed with ReadAs calls, and Site, Signature, UserDefinedField
 * and UserDefinedListValue are read as nested objects by the serializer. Any property named with a
 * UDF prefix is stored as text in the item's dynamic-value dictionary, and other unknown names are
 * skipped. The converter does not write, because CanWrite is false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueSite_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueSite) );
		}

		/// <summary>
		/// Entered on the opening token. It stops when Read gives anything other than a property
		/// name, which for well-formed input is the closing brace of this object.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Null or non-object input gives null.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueSite item = new UserDefinedValueSite( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// Values that are null in the JSON are replaced with defaults, so a null
						// IsDeleted becomes false.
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
						// Nullable: null in, null out.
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
						// Steps onto the value so a null can be tested before handing a nested
						// object to the serializer.
						reader.Read( );
						item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Signature>(reader);
						break;
					case "Site":
						reader.Read( );
						item.Site = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Site>(reader);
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
							// The prefix test is case-sensitive; a matching name keeps its full
							// text as the dictionary key.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Skips the value together with everything nested in it.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Only this exact type is handled.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueSite );
		}

		/// <summary>
		/// False makes the serializer write these objects itself.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}
	}
}
