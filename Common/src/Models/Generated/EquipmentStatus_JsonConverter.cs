/*
 * Maps a JSON object onto a new EquipmentStatus one property at a time, leaving the reader on the
 * object's closing token. Flags such as Default, IsActive and IsDeleted turn a JSON null into
 * false, and the serializer deserializes the Equipment list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class EquipmentStatus_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(EquipmentStatus));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new EquipmentStatus();
			string name = string.Empty;

			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				// name keeps the current property name for the default branch. Matching is exact
				// and case-sensitive, so "codeNumber" falls through to Skip.
				switch(name = reader.Value.ToString())
				{
					case "CodeNumber":
						container.CodeNumber = reader.ReadAsString();
						break;

					case "Comments":
						container.Comments = reader.ReadAsString();
						break;

					case "CreatedDateTime":
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Default":
						container.Default = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsActive":
						container.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "SortOrder":
						// A null SortOrder is stored as 0, so it cannot be told apart from an
						// explicit 0.
						container.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Value":
						container.Value = reader.ReadAsString();
						break;

					case "Equipment":
						reader.Read();
						// reader.Read moves from the property name onto the array before handing
						// it to the serializer, which reads through the array's end.
						container.Equipment =  serializer.Deserialize<List<Equipment>>(reader);
						break;



					default:
						if (name.StartsWith("UDF")) {
							container.UserDefinedValuesFromServer[name] = reader.ReadAsString();
						} else {
							reader.Skip();
						}
						break;
				}
			}
			return container;
#pragma warning restore 0219
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(EquipmentStatus);
		}

		public override bool CanWrite => false;
	}


}
