/*
 * Turns a JSON object into a UserDefinedValueShipTo and leaves writing to the default serializer.
 * Each property name is switched on: plain fields are read with the typed ReadAs calls, and
 * ShipTo, Signature, UserDefinedField and UserDefinedListValue are deserialized as nested objects.
 * Names prefixed with UDF are saved into the item's dynamic-value dictionary as strings. Anything
 * else is skipped, so unknown properties do not break the read.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueShipTo_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueShipTo) );
		}

		/// <summary>
		/// Enter on the opening token and leave on the token that ended the loop, normally the
		/// closing brace. Missing properties keep whatever the new item's constructor set.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// A JSON null or any other non-object token returns null.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueShipTo item = new UserDefinedValueShipTo( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// Non-nullable fields turn a JSON null into the default: 0 for ints, false
						// for IsDeleted, DateTime.MinValue for the date.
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
						// A nullable target, so a JSON null is preserved.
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
					case "ShipTo":
						// The extra Read is needed because Deserialize works from the current
						// token; without it the serializer would start on the property name.
						reader.Read( );
						item.ShipTo = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.ShipTo>(reader);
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
							// Only names beginning with an uppercase UDF are kept; other casings
							// are skipped.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Consumes the full value, nested containers included, before the loop
							// reads the next name.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Exact type comparison; derived types fall through to other converters or default
		/// handling.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueShipTo );
		}

		public override bool CanWrite {
			get { return false; }
		}
	}
}
