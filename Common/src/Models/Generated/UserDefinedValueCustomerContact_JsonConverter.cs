/*
 * Reads a JSON object into a UserDefinedValueCustomerContact with Json.NET, one property at a
 * time. Scalar fields are read in place, and the nested CustomerContact, Signature,
 * UserDefinedField and UserDefinedListValue objects are passed back through the serializer. Extra
 * properties whose names begin with "UDF" are kept as text.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueCustomerContact_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueCustomerContact));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Any other starting token, such as a JSON null, returns null and leaves the reader
			// where it is.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueCustomerContact();

			string value = string.Empty;
			// Ends at the first token that is not a property name, normally the object's
			// EndObject, which is where Json.NET expects a converter to leave the reader.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var key = value = reader.Value.ToString();
				switch (key)
				{
					case "CreatedDateTime":
						// A JSON null becomes the default value, so these non-nullable fields read
						// as 0, false or DateTime.MinValue.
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
						// Kept nullable, so a JSON null leaves SignatureId null rather than 0.
						newObject.SignatureId = reader.ReadAsInt32();
						break;
					case "UserDefinedFieldId":
						newObject.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "UserDefinedListValueId":
						newObject.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						newObject.Value = reader.ReadAsString();
						break;
					case "CustomerContact":
						// Steps onto the value token so that both the null check and Deserialize
						// start from it.
						reader.Read();
						newObject.CustomerContact = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<CustomerContact>(reader);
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
						// For example "UDFColor": "red" is stored under "UDFColor", prefix kept.
						// Any other unknown property is skipped whole, nested content included.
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
			return objectType == typeof(UserDefinedValueCustomerContact);
		}

		/// <summary>
		/// With false, Json.NET writes this type by its default serialization and does not call
		/// WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}
}
