/*
 * Fills a UserDefinedValueEquipmentMeter from a JSON object by stepping through its properties
 * with Json.NET. Known scalar values are read in place. The EquipmentMeter, Signature,
 * UserDefinedField and UserDefinedListValue objects are deserialized through the serializer. Any
 * further property named with a "UDF" prefix is kept as text, and the rest are ignored.
 */
namespace Common.Models.Generated
{
	using Common.Models;
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;

	public class UserDefinedValueEquipmentMeter_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueEquipmentMeter));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Anything other than the start of an object, a JSON null for instance, yields null
			// and consumes nothing.
			if (reader.TokenType != JsonToken.StartObject)
				return null;

			var newObject = new UserDefinedValueEquipmentMeter();

			string value = string.Empty;
			// Reads one property per pass. If a property repeats, the later value overwrites the
			// earlier one on newObject.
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
						// A JSON null becomes false here, since IsDeleted is not nullable.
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
						// Nullable, so a JSON null stays null rather than becoming 0.
						newObject.UserDefinedListValueId = reader.ReadAsInt32();
						break;
					case "Value":
						newObject.Value = reader.ReadAsString();
						break;
					case "EquipmentMeter":
						// Advances to the value token so the following null check sees it before
						// Deserialize.
						reader.Read();
						newObject.EquipmentMeter = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentMeter>(reader);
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
						// For example "UDFSerial": "A1" is saved under "UDFSerial" as "A1". Any
						// other unknown property is skipped with its whole value, including nested
						// content.
						if (value.StartsWith("UDF"))
							newObject.UserDefinedValuesFromServer[value] = reader.ReadAsString();
						else
							reader.Skip();

						break;
				}
			}
			// The reader is now on the object's EndObject, where Json.NET expects a converter to
			// finish.
			return newObject;
		}

		public override bool CanConvert(Type objectType)
		{
			// Only this exact type matches. Subclasses do not.
			return objectType == typeof(UserDefinedValueEquipmentMeter);
		}

		public override bool CanWrite => false;
	}
}
