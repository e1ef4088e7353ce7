/*
 * Reads one JSON object into a new EquipmentMeterReading by walking its properties in order and
 * copying each known one onto the instance. Scalars use the reader's ReadAs methods and related
 * objects go back through the serializer. UDF-prefixed names land in a dictionary, and anything
 * else is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class EquipmentMeterReading_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(EquipmentMeterReading));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A token other than an object start, such as a JSON null, yields null. existingValue
			// is ignored, so each call builds a fresh instance.
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new EquipmentMeterReading();
			string name = string.Empty;

			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch(name = reader.Value.ToString())
				{
					case "CreatedDateTime":
						// A JSON null here becomes DateTime.MinValue, and a null Id or MeterId
						// becomes 0, whereas DateMeterRead and OrderId keep the null.
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "DateMeterRead":
						container.DateMeterRead = (DateTime?)reader.ReadAsDateTime();
						break;

					case "Description":
						container.Description = reader.ReadAsString();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "MeterId":
						container.MeterId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "OrderId":
						container.OrderId = (int?)reader.ReadAsInt32();
						break;

					case "Reading":
						container.Reading = reader.ReadAsDouble().GetValueOrDefault();
						break;

					case "CreatedUser":
						// Stepping onto the value first lets a JSON null be caught before the
						// serializer reads the nested Employee and stops on its closing token.
						reader.Read();
						container.CreatedUser =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
						break;

					case "EquipmentMeter":
						reader.Read();
						container.EquipmentMeter =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentMeter>(reader);
						break;

					case "Order":
						reader.Read();
						container.Order =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Order>(reader);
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
			return objectType == typeof(EquipmentMeterReading);
		}

		public override bool CanWrite => false;
	}


}
