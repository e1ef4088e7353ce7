/*
 * Reads a UserDefinedValueTask from JSON, consuming one property name and its value on each loop
 * pass. Scalars are read with typed ReadAs calls, while Task, Signature, UserDefinedField and
 * UserDefinedListValue are deserialized as nested objects through the serializer. Names starting
 * with UDF are kept as strings in the item's dynamic-value dictionary, and all other unknown names
 * are skipped. Writing stays with the serializer, because CanWrite is false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueTask_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueTask) );
		}

		/// <summary>
		/// The reader must start on the opening token. It ends on the first token that is not a
		/// property name, normally this object's closing brace.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Non-object tokens, including a JSON null, map to null.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueTask item = new UserDefinedValueTask( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// The ?? fallback turns a JSON null into 0, false or DateTime.MinValue,
						// depending on the field.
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
						// Kept nullable, so an absent link remains null.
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
						// The extra Read moves off the property name. Without it, the null test
						// and Deserialize would see the name instead of the value.
						reader.Read( );
						item.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Signature>(reader);
						break;
					case "Task":
						reader.Read( );
						item.Task = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Common.Models.Generated.Task>(reader);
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
							// Kept as text under its full name; only an uppercase UDF prefix
							// matches.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Skip moves past the whole value, so nested containers cannot
							// desynchronise the loop.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Exact type comparison only.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueTask );
		}

		/// <summary>
		/// Returning false keeps WriteJson out of normal serialization.
		/// </summary>
		public override bool CanWrite {
			get { return false; }
		}
	}
}
