/*
 * Reads a UserDefinedValueOrderTemplate out of a JSON object by stepping through its properties,
 * and ignores the order in which they appear. Recognized scalar names are read with typed calls,
 * where nulls become defaults unless the field is nullable. Nested objects are delegated to the
 * serializer. "UDF"-prefixed keys are collected as strings in UserDefinedValuesFromServer, and
 * unrecognized keys are skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValueOrderTemplate_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueOrderTemplate));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// The reader is not advanced when it isn't on an object start, and null is returned.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValueOrderTemplate();
			var key = String.Empty;

			// A property-name token keeps the loop running. The closing brace ends it and leaves
			// the reader on that brace.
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
						model.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "RecordId":
						// For example, "RecordId": 42 sets 42, and "RecordId": null sets 0.
						model.RecordId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SignatureId":
						model.SignatureId = reader.ReadAsInt32();
						break;
					case "UserDefinedFieldId":
						model.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "UserDefinedListValueId":
						model.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						// Value is read as a string, so a JSON null leaves it null.
						model.Value = reader.ReadAsString();
						break;
					case "Signature":
						// This moves onto the value token before checking for null and handing the
						// reader to Deserialize.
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
			return objectType == typeof(UserDefinedValueOrderTemplate);
		}

		public override Boolean CanWrite => false;
	}
}
