/*
 * Builds a UserDefinedValueQuote from a JSON object by reading its property names in sequence and
 * switching on each exact name. Typed reads turn nulls into defaults for non-nullable fields. The
 * Signature, UserDefinedField and UserDefinedListValue objects are deserialized by the serializer.
 * "UDF" keys are stored as strings in UserDefinedValuesFromServer, and other keys are skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValueQuote_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueQuote));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// Parsing needs the reader to be on an object start. Otherwise null is returned.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValueQuote();
			var key = String.Empty;

			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				key = reader.Value.ToString();

				switch (key)
				{
					case "CreatedDateTime":
						model.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						model.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Id":
						model.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						// Both a JSON false and a null give false.
						model.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "RecordId":
						model.RecordId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SignatureId":
						model.SignatureId = reader.ReadAsInt32();
						break;
					case "UserDefinedFieldId":
						// UserDefinedFieldId is non-nullable, so null maps to 0.
						model.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "UserDefinedListValueId":
						model.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						model.Value = reader.ReadAsString();
						break;
					case "Signature":
						// Advancing to the value is needed before the null check. Deserialize then
						// leaves the reader at the nested object's end.
						reader.Read();
						model.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
						break;
					case "UserDefinedField":
						reader.Read();
						model.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
						break;
					case "UserDefinedListValue":
						reader.Read();
						model.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
						break;
					default:
						if (key.StartsWith("UDF"))
							model.UserDefinedValuesFromServer[key] = reader.ReadAsString();
						else
							reader.Skip();
						break;
				}
			}

			return model;
		}

		public override Boolean CanConvert(Type objectType)
		{
			// Only an exact type match is accepted.
			return objectType == typeof(UserDefinedValueQuote);
		}

		public override Boolean CanWrite => false;
	}
}
