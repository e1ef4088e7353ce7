/*
 * Deserializes EquipmentPricing from a JSON object by matching each property name against a fixed
 * set of fields, then returning the filled instance. Prices are doubles, two related records are
 * single objects, and three related collections come back from the serializer as lists.
 * UDF-prefixed names are kept as text and other names are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Extensions;
using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class EquipmentPricing_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(EquipmentPricing));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Only an object start is accepted. A JSON null or any other token gives null and
			// leaves the reader where it is.
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new EquipmentPricing();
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

					case "Description":
						container.Description = reader.ReadAsString();
						break;

					case "EquipmentClassId":
						container.EquipmentClassId = reader.ReadAsInt32();
						break;

					case "EquipmentType":
						container.EquipmentType = reader.ReadAsString();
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

					case "LaborPrice":
						// Each price defaults to 0 when the JSON value is null, e.g. "LaborPrice":
						// null gives 0.0, so null and zero cannot be told apart afterwards.
						container.LaborPrice = reader.ReadAsDouble().GetValueOrDefault();
						break;

					case "LoanerPrice":
						container.LoanerPrice = reader.ReadAsDouble().GetValueOrDefault();
						break;

					case "Notes":
						container.Notes = reader.ReadAsString();
						break;

					case "PartsPrice":
						container.PartsPrice = reader.ReadAsDouble().GetValueOrDefault();
						break;

					case "PhoneSupportPrice":
						container.PhoneSupportPrice = reader.ReadAsDouble().GetValueOrDefault();
						break;

					case "ServiceLevelAgreementId":
						container.ServiceLevelAgreementId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "TimeAndMaterialPrice":
						container.TimeAndMaterialPrice = reader.ReadAsDouble().GetValueOrDefault();
						break;

					case "VistaSMCo":
						// VistaSMCo keeps ReadAsByte's nullable result here, unlike the price and
						// id fields.
						container.VistaSMCo =  reader.ReadAsByte();
						break;

					case "EquipmentClass":
						// The Read puts the reader on the value so its null token can be tested.
						// Deserialize then consumes the nested object up to its closing token.
						reader.Read();
						container.EquipmentClass =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<EquipmentClass>(reader);
						break;

					case "ServiceLevelAgreement":
						reader.Read();
						container.ServiceLevelAgreement =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ServiceLevelAgreement>(reader);
						break;

					case "DefaultEquipmentMeter":
						reader.Read();
						// List properties get no separate null test. The serializer receives
						// whatever token is current after Read and reads the array through its
						// EndArray.
						container.DefaultEquipmentMeter =  serializer.Deserialize<List<DefaultEquipmentMeter>>(reader);
						break;

					case "Equipment":
						reader.Read();
						container.Equipment =  serializer.Deserialize<List<Equipment>>(reader);
						break;

					case "Inventory":
						reader.Read();
						container.Inventory =  serializer.Deserialize<List<Inventory>>(reader);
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
			return objectType == typeof(EquipmentPricing);
		}

		/// <summary>
		/// Because CanWrite is false, WriteJson is never reached, and default serialization writes
		/// this type.
		/// </summary>
		public override bool CanWrite => false;
	}


}
