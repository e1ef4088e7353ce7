/*
 * Reads a JSON object into a UserDefinedValueServiceTech, property by property, using a single
 * switch over the property name. Scalar fields are parsed in place, and the related ServiceTech,
 * Signature, UserDefinedField and UserDefinedListValue objects are deserialized by the serializer.
 * Names that start with UDF are kept as strings in the item's dynamic-value dictionary, and
 * unknown names are skipped. Only reading is custom, because CanWrite is false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueServiceTech_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueServiceTech) );
		}

		/// <summary>
		/// The reader must sit on the object's opening token. The loop ends when Read returns a
		/// non-property token, normally the closing brace, which leaves the reader where the
		/// serializer expects it after a converter.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Non-object input, such as a JSON null, produces null.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueServiceTech item = new UserDefinedValueServiceTech( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// A JSON null falls back to the default value, so CreatedDateTime becomes
						// DateTime.MinValue and the int fields become 0.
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
						// Left nullable: a missing link stays null rather than 0.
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
					case "ServiceTech":
						// Advances onto the value so a JSON null can be caught here; otherwise the
						// serializer reads the whole nested object and stops on its end.
						reader.Read( );
						item.ServiceTech = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ServiceTech>(reader);
						break;
					case "Signature":
						reader.Read( );
						item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Signature>(reader);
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
							// The value is stored as text under its full property name; a repeated
							// name overwrites the earlier entry.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Discards the value and anything nested in it, keeping the loop
							// aligned on property names.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueServiceTech );
		}

		/// <summary>
		/// False tells the serializer to do its own writing, so WriteJson is bypassed during normal
		/// serialization.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}
	}
}
