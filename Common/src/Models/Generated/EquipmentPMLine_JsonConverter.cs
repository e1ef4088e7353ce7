/*
 * Builds an EquipmentPMLine from a JSON object by reading property names one at a time and
 * assigning the matching fields. The serializer fills the Equipment, Inventory and UnitOfMeasure
 * objects. Writing falls back to Json.NET's default serialization, since CanWrite is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Extensions;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class EquipmentPMLine_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(EquipmentPMLine));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new EquipmentPMLine();
			string name = string.Empty;

			// Each Read moves to the next property name. Any other token, normally this object's
			// EndObject, ends the loop and is left current, as Json.NET expects of a converter.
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

					case "EquipmentId":
						container.EquipmentId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "InventoryId":
						container.InventoryId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "MaterialDescription":
						container.MaterialDescription = reader.ReadAsString();
						break;

					case "Notes":
						container.Notes = reader.ReadAsString();
						break;

					case "PartDescription":
						container.PartDescription = reader.ReadAsString();
						break;

					case "PartType":
						container.PartType = reader.ReadAsString();
						break;

					case "Quantity":
						// Quantity and UnitOfMeasureId take the nullable result as is, so a JSON
						// null stays null rather than becoming 0 as EquipmentId does.
						container.Quantity = reader.ReadAsDouble();
						break;

					case "UnitOfMeasureId":
						container.UnitOfMeasureId = reader.ReadAsInt32();
						break;

					case "VistaSMCo":
						// ReadAsByte comes with the Common.Extensions import, and
						// GetValueOrDefault turns a null result into 0.
						container.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
						break;

					case "Equipment":
						reader.Read();
						container.Equipment =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Equipment>(reader);
						break;

					case "Inventory":
						reader.Read();
						container.Inventory =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Inventory>(reader);
						break;

					case "UnitOfMeasure":
						reader.Read();
						container.UnitOfMeasure =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UnitOfMeasure>(reader);
						break;



					default:
						// Keys keep the full property name, for example UDF1, and a repeated name
						// overwrites the earlier value. Skip consumes an unknown property's value,
						// nested objects included, so the next Read lands on a property name.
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
			return objectType == typeof(EquipmentPMLine);
		}

		public override bool CanWrite => false;
	}


}
