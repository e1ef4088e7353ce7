/* This file has been generated.  Do not change it. */

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using Common.Models;
using Common.Extensions;

namespace Common.Models.Generated
{
	public class OrderSegmentStatusProgression_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(OrderSegmentStatusProgression));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			OrderSegmentStatusProgression instance = new OrderSegmentStatusProgression();
			string lastPropertyName = string.Empty;

			// Each pass reads one property name. The loop ends on the object's closing brace,
			// which leaves the reader on EndObject, where Json.NET expects a converter to stop.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				switch (propertyName = lastPropertyName = reader.Value.ToString())
				{
					case "CreatedDateTime" :
					{
						// GetValueOrDefault turns a JSON null into DateTime.MinValue instead of
						// leaving the date empty.
						instance.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					}
					case "CreatedUserId" :
					{
						// A JSON null here becomes 0, so a null CreatedUserId cannot be told apart
						// from an explicit 0.
						instance.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "Id" :
					{
						instance.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "IsDeleted" :
					{
						instance.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					}
					case "NextOrderSegmentStatusId" :
					{
						instance.NextOrderSegmentStatusId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "OrderSegmentStatusId" :
					{
						instance.OrderSegmentStatusId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "NextOrderSegmentStatus" :
					{
						// The reader moves onto the value's first token so that both the null test
						// and the nested deserialization start from it.
						reader.Read();
						// A null is stored directly. Anything else goes through the serializer, so
						// a converter registered for OrderSegmentStatus can take over here.
						instance.NextOrderSegmentStatus = reader.TokenType == JsonToken.Null ? null : (OrderSegmentStatus)serializer.Deserialize<OrderSegmentStatus>(reader);
						break;
					}
					case "OrderSegmentStatus" :
					{
						reader.Read();
						instance.OrderSegmentStatus = reader.TokenType == JsonToken.Null ? null : (OrderSegmentStatus)serializer.Deserialize<OrderSegmentStatus>(reader);
						break;
					}
					default:
					{
						// Properties with the UDF prefix are kept as text under their own name.
						// For example, "UDF3": "Blue" is stored with the key "UDF3" and the value
						// "Blue".
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skip passes over the whole value of an unknown property, nested
							// objects included, so the next Read lands on the next property name.
							reader.Skip();
						}
						break;
					}
				}
			}

			return instance;
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(OrderSegmentStatusProgression);
		}

		/// <summary>
		/// Returning false tells Json.NET not to call WriteJson, so this converter only takes part
		/// in reading, and writing uses default serialization.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
