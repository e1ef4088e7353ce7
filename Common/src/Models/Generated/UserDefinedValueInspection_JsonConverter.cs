/*
 * Reads a JSON object into a UserDefinedValueInspection using Json.NET, taking each property name
 * and then reading its value. Plain fields are assigned directly, and the Inspection, Signature,
 * UserDefinedField and UserDefinedListValue objects are deserialized by the serializer. Extra
 * "UDF"-prefixed properties are kept as text, and other unknown ones are skipped.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueInspection_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueInspection));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Non-object input such as a JSON null gives null, and no token is consumed.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueInspection();

			string value = string.Empty;
			// Property names are matched case-sensitively, and a later duplicate of a name
			// overwrites the value read before it.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var key = value = reader.Value.ToString();
				switch (key)
				{
					case "CreatedDateTime":
						newObject.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						newObject.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Id":
						// A JSON null id becomes 0, since Id is not nullable.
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
						// Nullable read with no default applied, so a JSON null stays null.
						newObject.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						newObject.Value = reader.ReadAsString();
						break;
					case "Inspection":
						// The extra Read moves to the value token so a null can be recognised
						// before deserializing.
						reader.Read();
						newObject.Inspection = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Inspection>(reader);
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
						// For example "UDFResult": "pass" is stored under "UDFResult" as "pass".
						// Unknown names without the prefix have their value skipped entirely,
						// nested data included.
						if (value.StartsWith("UDF"))
							newObject.UserDefinedValuesFromServer[value] = reader.ReadAsString();
						else
							reader.Skip();

						break;
				}
			}
			// The reader is left on EndObject, which Json.NET requires when the converter returns.
			return newObject;
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(UserDefinedValueInspection);
		}

		public override bool CanWrite => false;
	}
}
