/*
 * Builds a UserDefinedValueEquipment from a JSON object by reading it property by property with
 * Json.NET. Scalar fields are set from direct reads, and the Equipment, Signature,
 * UserDefinedField and UserDefinedListValue objects go back through the serializer. Unmatched
 * properties whose names begin with "UDF" are kept as strings, and others are skipped.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueEquipment_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueEquipment));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null or any non-object token results in null, with the reader left unmoved.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueEquipment();

			string value = string.Empty;
			// The loop ends on the first non-name token, normally EndObject, so the reader stops
			// on the last token of this object.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var key = value = reader.Value.ToString();
				switch (key)
				{
					case "CreatedDateTime":
						// If the JSON value is null, the field becomes DateTime.MinValue through
						// GetValueOrDefault.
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
						// No GetValueOrDefault here, so a JSON null leaves SignatureId null.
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
					case "Equipment":
						// Steps past the property name onto its value, so the null check and
						// Deserialize look at the same token.
						reader.Read();
						newObject.Equipment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Equipment>(reader);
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
						// For example "UDFSize": "L" is stored under "UDFSize" as "L". A name
						// without the prefix is skipped along with its whole value.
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
			return objectType == typeof(UserDefinedValueEquipment);
		}

		/// <summary>
		/// Returning false makes Json.NET use default serialization for this type instead of
		/// WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}
}
