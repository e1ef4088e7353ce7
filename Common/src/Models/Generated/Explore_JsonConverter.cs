/*
 * Reads an Explore object from JSON into a new instance. The id, the audit fields and the Title
 * and Url strings are copied across, UDF-prefixed properties go to a dictionary, and any other
 * property is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class Explore_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Explore));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new Explore();
			string name = string.Empty;

			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch(name = reader.Value.ToString())
				{
					case "CreatedDateTime":
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Id":
						// A null Id becomes 0, while a null Title or Url stays null.
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "Title":
						container.Title = reader.ReadAsString();
						break;

					case "Url":
						container.Url = reader.ReadAsString();
						break;



					default:
						// A property such as UDF5 is read with ReadAsString and stored under that
						// exact name. StartsWith is case-sensitive here, so udf5 is skipped
						// instead.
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
			return objectType == typeof(Explore);
		}

		public override bool CanWrite => false;
	}


}
