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
	/// <summary>
	/// This converter reads an OrderTaxCode, with its nested Order and TaxCode, from a JSON object.
	/// Writing is left to default serialization.
	/// </summary>
	public class OrderTaxCode_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(OrderTaxCode));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null, or any non-object token, yields null.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			OrderTaxCode instance = new OrderTaxCode();
			string lastPropertyName = string.Empty;

			// The loop advances token by token. Each known name reads its own value, and the loop
			// ends on the closing brace.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				switch (propertyName = lastPropertyName = reader.Value.ToString())
				{
					case "CreatedDateTime" :
					{
						instance.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					}
					case "CreatedUserId" :
					{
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
					case "OrderId" :
					{
						// OrderId and TaxCodeId are non-nullable here, so a JSON null sets them to
						// 0.
						instance.OrderId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "TaxCodeId" :
					{
						instance.TaxCodeId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "TaxPercent" :
					{
						// TaxPercent is read as a double, and a null becomes 0.0. For example,
						// {"TaxPercent": 8} stores 8.0, while {"TaxPercent": null} stores 0.
						instance.TaxPercent = reader.ReadAsDouble().GetValueOrDefault();
						break;
					}
					case "Order" :
					{
						// This step puts the reader on the value so a null Order can be detected
						// before any nested deserialization.
						reader.Read();
						// A non-null Order is deserialized by the serializer, which lets a
						// converter registered for Order handle it.
						instance.Order = reader.TokenType == JsonToken.Null ? null : (Order)serializer.Deserialize<Order>(reader);
						break;
					}
					case "TaxCode" :
					{
						reader.Read();
						instance.TaxCode = reader.TokenType == JsonToken.Null ? null : (TaxCode)serializer.Deserialize<TaxCode>(reader);
						break;
					}
					default:
					{
						// UDF-prefixed properties are stored as text under their own names in
						// UserDefinedValuesFromServer.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Unknown properties are skipped whole, nested content included.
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
			// The converter claims only the exact OrderTaxCode type.
			return objectType == typeof(OrderTaxCode);
		}

		/// <summary>
		/// False means only ReadJson is used, and writing falls back to default serialization.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
