/*
 * Turns a JSON object into a UserDefinedValueInventoryWarehouse with Json.NET, reading one
 * property name and then its value on each pass. Scalar fields are read directly, while the
 * InventoryWarehouse, Signature, UserDefinedField and UserDefinedListValue objects are handed to
 * the serializer. Unknown properties starting with "UDF" are kept as strings, and the rest are
 * skipped.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueInventoryWarehouse_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueInventoryWarehouse));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Gives null for any token but StartObject, a JSON null for example, without
			// advancing.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueInventoryWarehouse();

			string value = string.Empty;
			// Ends once the token is no longer a property name, normally at EndObject, leaving the
			// reader where Json.NET expects it.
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
						// GetValueOrDefault maps a JSON null to 0 for this non-nullable id.
						newObject.UserDefinedFieldId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "UserDefinedListValueId":
						// Nullable, so a JSON null is kept as null.
						newObject.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						newObject.Value = reader.ReadAsString();
						break;
					case "InventoryWarehouse":
						// Moves onto the value so the null token check happens before Deserialize
						// runs.
						reader.Read();
						newObject.InventoryWarehouse = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<InventoryWarehouse>(reader);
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
						// For example "UDFBin": "B2" is stored under "UDFBin", prefix kept, as
						// "B2". Other unknown properties are skipped together with any nested
						// object or array.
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
			return objectType == typeof(UserDefinedValueInventoryWarehouse);
		}

		/// <summary>
		/// False tells Json.NET to write this type with default serialization and not to call
		/// WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}
}
