/*
 * Builds a UserDefinedValueQuoteSegment from a JSON object by stepping through its properties one
 * token at a time. Known names are read into the matching property, and the related Signature,
 * UserDefinedField and UserDefinedListValue objects are handed back to the serializer. Names
 * starting with UDF go into the item's dynamic-value dictionary, and every other property is
 * skipped. Writing is left to the serializer, because CanWrite is false.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Common.Models.Generated {
	public class UserDefinedValueQuoteSegment_JsonConverter : JsonConverter {
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			serializer.Serialize( writer, value, typeof(UserDefinedValueQuoteSegment) );
		}

		/// <summary>
		/// Starts with the reader on the object's opening token. It returns with the reader on the
		/// closing token, because the loop stops at the first token that is not a property name. If
		/// a name appears twice, the later value wins.
		/// </summary>
		public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer ) {
			// Any other starting token, such as a JSON null, yields null and reads nothing
			// further.
			if ( reader.TokenType != JsonToken.StartObject ) {
				return null;
			}
			UserDefinedValueQuoteSegment item = new UserDefinedValueQuoteSegment( );
			string propName = string.Empty;
			while ( reader.Read() && reader.TokenType == JsonToken.PropertyName ) {
				switch ((propName = reader.Value.ToString( ) )) {
					case "CreatedDateTime":
						// Each ReadAs call moves to the value; a JSON null comes back null and is
						// replaced by the type default, so {"Id": null} gives Id = 0 and a null
						// date gives DateTime.MinValue.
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
						// This property is nullable, so a JSON null stays null instead of becoming
						// 0.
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
						// Steps onto the value token first, so a null can be tested before the
						// serializer consumes a nested object.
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
							// The prefix test is case-sensitive, so a property named udf1 falls
							// through to Skip.
							item.UserDefinedValuesFromServer[ propName ] = reader.ReadAsString( );
						} else {
							// Skips the whole value, including nested objects and arrays, so the
							// next Read lands on the following property name.
							reader.Skip( );
						}
						break;
				}
			}
			return item;
		}

		/// <summary>
		/// Matches the exact type only; subclasses are not claimed by this converter.
		/// </summary>
		public override bool CanConvert(Type objectType) {
			return objectType == typeof( UserDefinedValueQuoteSegment );
		}

		public override bool CanWrite {
			get { return false; }
		}
	}
}
