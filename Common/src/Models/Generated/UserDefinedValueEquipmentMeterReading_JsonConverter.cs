/*
 * Deserializes a UserDefinedValueEquipmentMeterReading from a JSON object with Json.NET, reading
 * each property name and then its value. Scalars are assigned directly, and the
 * EquipmentMeterReading, Signature, UserDefinedField and UserDefinedListValue objects are left to
 * the serializer. Extra properties prefixed "UDF" are collected as strings, while other unknown
 * properties are skipped.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueEquipmentMeterReading_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueEquipmentMeterReading));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Returns null for anything but a StartObject token, including a JSON null, without
			// moving the reader.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueEquipmentMeterReading();

			string value = string.Empty;
			// The loop stops on the closing EndObject, leaving the reader on the last token of
			// this object as Json.NET requires.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var key = value = reader.Value.ToString();
				switch (key)
				{
					case "CreatedDateTime":
						newObject.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						// A JSON null gives 0 because CreatedUserId is not nullable. The same
						// happens for Id, RecordId and UserDefinedFieldId.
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
						// A JSON null is kept as null, unlike the non-nullable ids above.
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
					case "EquipmentMeterReading":
						// The extra Read puts the reader on the value, so a null token is caught
						// before Deserialize is called.
						reader.Read();
						newObject.EquipmentMeterReading = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentMeterReading>(reader);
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
						// An unmatched name such as "UDFNote" with "ok" is stored under "UDFNote"
						// as "ok". Names without that prefix have their whole value skipped,
						// objects and arrays included.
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
			return objectType == typeof(UserDefinedValueEquipmentMeterReading);
		}

		/// <summary>
		/// False means Json.NET serializes this type by default and never calls WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}
}
