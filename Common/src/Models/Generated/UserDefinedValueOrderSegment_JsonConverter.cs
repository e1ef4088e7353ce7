/*
 * Turns a JSON object into a UserDefinedValueOrderSegment by reading its properties in whatever
 * order they arrive. Each known name fills one field: integers, dates and booleans are read
 * directly, and nested objects go through the serializer. Keys with the "UDF" prefix go into
 * UserDefinedValuesFromServer as text. Unknown keys are consumed and dropped, so they never leave
 * the reader mid-value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValueOrderSegment_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValueOrderSegment));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// Returning early without moving the reader means a null or array token ends up as a
			// null model.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValueOrderSegment();
			var key = String.Empty;

			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				// Names are compared exactly, so "id" does not match "Id". It falls through to the
				// default branch, where it is skipped.
				key = reader.Value.ToString();

				switch (key)
				{
					case "CreatedDateTime":
						model.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					case "CreatedUserId":
						// GetValueOrDefault means both a missing value and an explicit null leave
						// CreatedUserId at 0.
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
					case "OrderSegment":
						// This moves the reader from the property name to its value before
						// checking for a null literal.
						reader.Read();
						model.OrderSegment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<OrderSegment>(reader);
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
			// Only this exact type matches, not types derived from it.
			return objectType == typeof(UserDefinedValueOrderSegment);
		}

		public override Boolean CanWrite => false;
	}
}
