/*
 * Builds a UserDefinedValueOrderTemplateAppointment from a JSON object by streaming through its
 * property names and reading each value with the matching typed reader call. Non-nullable fields
 * map a null to their default value, and the nullable ids keep null. Nested Signature,
 * UserDefinedField and UserDefinedListValue objects are deserialized recursively by the
 * serializer. "UDF" keys are gathered into UserDefinedValuesFromServer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValueOrderTemplateAppointment_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueOrderTemplateAppointment));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// No object means no model. A null return here is the result for JSON null.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValueOrderTemplateAppointment();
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
						// For example, "CreatedUserId": null gives 0 and "CreatedUserId": 17 gives
						// 17.
						model.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "Id":
						model.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "IsDeleted":
						model.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "RecordId":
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
						model.Value = reader.ReadAsString();
						break;
					case "Signature":
						// The reader must sit on the value token before the null check and before
						// Deserialize is handed the reader.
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
			return objectType == typeof(UserDefinedValueOrderTemplateAppointment);
		}

		/// <summary>
		/// With this set to false, Json.NET writes this type with its normal serialization and uses
		/// the converter only for reading.
		/// </summary>
		public override Boolean CanWrite => false;
	}
}
