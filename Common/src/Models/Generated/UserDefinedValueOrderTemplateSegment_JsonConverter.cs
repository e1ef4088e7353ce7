/*
 * Parses a UserDefinedValueOrderTemplateSegment from JSON by reading property names one after
 * another and switching on each exact name. Typed reads fill the scalar fields, and the serializer
 * fills the nested reference objects. Keys beginning with "UDF" go into
 * UserDefinedValuesFromServer as strings. Other keys are skipped along with their whole value, so
 * the position stays aligned for the next property.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValueOrderTemplateSegment_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueOrderTemplateSegment));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// A JSON null or any other non-object token gives a null result.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValueOrderTemplateSegment();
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
						// A null boolean becomes false through GetValueOrDefault.
						model.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					case "RecordId":
						model.RecordId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SignatureId":
						// The nullable SignatureId keeps a JSON null as null.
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
						// This advances to the value. After Deserialize, the reader rests on the
						// end of the nested object, ready for the loop's next Read.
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
						// The "UDF" prefix check is case-sensitive, so a key like "udf1" is
						// skipped instead of being stored.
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
			return objectType == typeof(UserDefinedValueOrderTemplateSegment);
		}

		/// <summary>
		/// Setting this to false leaves writing to Json.NET's default handling.
		/// </summary>
		public override Boolean CanWrite => false;
	}
}
