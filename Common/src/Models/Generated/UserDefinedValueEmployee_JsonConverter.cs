/*
 * Turns a JSON object into a UserDefinedValueEmployee by reading it token by token with Json.NET.
 * Known scalar properties are set directly, and the Employee, Signature, UserDefinedField and
 * UserDefinedListValue objects are deserialized by the serializer. Unmatched names starting with
 * "UDF" are saved as strings, and all other properties are skipped.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueEmployee_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueEmployee));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Only an object can be read. A null or any other token gives null without reading
			// further.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueEmployee();

			string value = string.Empty;
			// Each pass handles one property. Because name matching is case-sensitive, "id" would
			// fall to the default branch and not set Id.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var key = value = reader.Value.ToString();
				switch (key)
				{
					case "CreatedDateTime":
						// GetValueOrDefault turns a JSON null into DateTime.MinValue here, and
						// into 0 or false for the other non-nullable fields.
						newObject.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						newObject.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Id":
						newObject.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						newObject.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "RecordId":
						newObject.RecordId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SignatureId":
						newObject.SignatureId = reader.ReadAsInt32();
						break;
					case "UserDefinedFieldId":
						newObject.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "UserDefinedListValueId":
						// The nullable read is kept as is, so null survives instead of becoming 0.
						newObject.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						newObject.Value = reader.ReadAsString();
						break;
					case "Employee":
						// Moves the reader from the property name to its value before the null
						// test.
						reader.Read();
						newObject.Employee = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
						break;
					case "Signature":
						reader.Read();
						newObject.Signature = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Signature>(reader);
						break;
					case "UserDefinedField":
						reader.Read();
						newObject.UserDefinedField = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedField>(reader);
						break;
					case "UserDefinedListValue":
						reader.Read();
						newObject.UserDefinedListValue = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedListValue>(reader);
						break;
					default:
						// For example "UDF7": 12 is stored under "UDF7" as the text ReadAsString
						// gives for 12. Other unknown names are passed over with Skip, which also
						// consumes nested objects or arrays.
						if (value.StartsWith("UDF"))
							newObject.UserDefinedValuesFromServer[value] = reader.ReadAsString();
						else
							reader.Skip();

						break;
				}
			}
			return newObject;
		}

		public override bool CanConvert(Type objectType)
		{
			// Exact type match, so derived types are not handled by this converter.
			return objectType == typeof(UserDefinedValueEmployee);
		}

		public override bool CanWrite => false;
	}
}
