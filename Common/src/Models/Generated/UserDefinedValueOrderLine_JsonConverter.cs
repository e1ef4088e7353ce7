/*
 * Reads a JSON object into a UserDefinedValueOrderLine one property at a time. Known scalar fields
 * are read with the reader's typed ReadAs methods. The nested OrderLine, Signature,
 * UserDefinedField and UserDefinedListValue objects are passed back to the serializer. Names
 * starting with "UDF" are kept as strings in UserDefinedValuesFromServer, and any other property
 * is skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValueOrderLine_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueOrderLine));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// Any token other than the start of an object, such as a JSON null, gives null and the
			// reader is not moved.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValueOrderLine();
			var key = String.Empty;

			// The loop stops at the first token that is not a property name, normally the closing
			// brace, and leaves the reader there for Json.NET to continue after ReadJson returns.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				key = reader.Value.ToString();

				switch (key)
				{
					case "CreatedDateTime":
						// A JSON null here becomes the default DateTime instead of raising an
						// error.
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
						model.RecordId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					case "SignatureId":
						// SignatureId stays nullable, so a JSON null is kept as null, while
						// RecordId above turns a null into 0.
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
					case "OrderLine":
						// Stepping onto the value lets a null literal be told apart from an
						// object. Deserialize then reads the whole nested object, so the next Read
						// in the loop lands on the following property.
						reader.Read();
						model.OrderLine = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<OrderLine>(reader);
						break;
					case "Signature":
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
			return objectType == typeof(UserDefinedValueOrderLine);
		}

		/// <summary>
		/// False makes Json.NET serialize this type without this converter, so the converter only
		/// takes part in reading.
		/// </summary>
		public override Boolean CanWrite => false;
	}
}
