/*
 * Converts a JSON object into a UserDefinedValuePartCausingFailure by reading one property at a
 * time and dispatching on its exact name. Scalar fields come from typed ReadAs calls. The nested
 * PartCausingFailure, Signature, UserDefinedField and UserDefinedListValue objects are
 * deserialized by the serializer after a null check. Names starting with "UDF" are stored as
 * strings in UserDefinedValuesFromServer, and other names are skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Models.Generated
{
	public class UserDefinedValuePartCausingFailure_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(UserDefinedValuePartCausingFailure));
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			// Null comes back for any token other than an object start, including JSON null.
			if (reader.TokenType != JsonToken.StartObject) { return null; }
			var model = new UserDefinedValuePartCausingFailure();
			var key = String.Empty;

			// Each pass reads one property. The loop stops on the object's closing brace, where
			// Json.NET expects the reader to be left.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				key = reader.Value.ToString();

				switch (key)
				{
					case "CreatedDateTime":
						// If the value is null, CreatedDateTime falls back to default(DateTime).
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
						// This is nullable, unlike RecordId, so null stays null here.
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
					case "PartCausingFailure":
						// Stepping to the value token comes first. Then either null is assigned or
						// the serializer reads the full nested object.
						reader.Read();
						model.PartCausingFailure = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<PartCausingFailure>(reader);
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
			// The check is exact, so subclasses of this type are not matched.
			return objectType == typeof(UserDefinedValuePartCausingFailure);
		}

		public override Boolean CanWrite => false;
	}
}
