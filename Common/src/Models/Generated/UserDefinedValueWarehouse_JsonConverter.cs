/*
 * Builds a UserDefinedValueWarehouse from a JSON object by switching on each property name as it
 * is read. Scalars are parsed in place, and Signature, UserDefinedField, UserDefinedListValue and
 * Warehouse are deserialized as nested objects by the serializer. Properties named with a UDF
 * prefix are stored as strings in the item's dynamic-value dictionary, and others are skipped.
 * Only deserialization is custom, because CanWrite is false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueWarehouse_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueWarehouse) );
		}

		/// <summary>
		/// Starts on the opening token and finishes on the token that stops the loop. Property
		/// order in the JSON does not matter, and a repeated name keeps its last value.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Returns null for a JSON null or any non-object token.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueWarehouse item = new UserDefinedValueWarehouse( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// A null in the JSON collapses to the type default; for example, a null
						// RecordId becomes 0.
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
						// Nullable target, so a JSON null is kept as null.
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
						// Reading onto the value first lets the null case be handled here rather
						// than inside the serializer.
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
					case "Warehouse":
						reader.Read( );
						item.Warehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Warehouse>(reader);
						break;
					default:
						//this is a dynamic property so it is stored in a special dictionary
						if ( propName.StartsWith( "UDF" ) ) {
							// Stores the value as a string keyed by the full property name.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Consumes the value and everything nested in it, so the next Read
							// finds a property name.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Handles only this exact type.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueWarehouse );
		}

		/// <summary>
		/// False means the serializer writes this type without calling WriteJson.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}
	}
}
