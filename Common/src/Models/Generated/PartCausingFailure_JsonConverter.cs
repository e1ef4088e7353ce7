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
	/// This converter reads a PartCausingFailure from a JSON object and hands its inventory, order
	/// segment, repair item and service tech objects to the serializer. Writing is left to default
	/// serialization.
	/// </summary>
	public class PartCausingFailure_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(PartCausingFailure));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null, or any non-object token, yields null.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			// Properties absent from the JSON keep the defaults the PartCausingFailure constructor
			// sets.
			PartCausingFailure instance = new PartCausingFailure();
			string lastPropertyName = string.Empty;

			// Each pass reads a property name. The closing brace ends the loop, leaving the reader
			// on EndObject.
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
					case "ExternalId" :
					{
						// ExternalId and ExternalNumber are read as text, and a JSON null stays
						// null.
						instance.ExternalId = reader.ReadAsString();
						break;
					}
					case "ExternalNumber" :
					{
						instance.ExternalNumber = reader.ReadAsString();
						break;
					}
					case "Id" :
					{
						instance.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "InventoryId" :
					{
						instance.InventoryId = reader.ReadAsInt32();
						break;
					}
					case "IsDeleted" :
					{
						instance.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					}
					case "LastIntegratedDateTime" :
					{
						// LastIntegratedDateTime keeps a JSON null as null. In contrast,
						// CreatedDateTime becomes DateTime.MinValue.
						instance.LastIntegratedDateTime = reader.ReadAsDateTime();
						break;
					}
					case "Notes" :
					{
						instance.Notes = reader.ReadAsString();
						break;
					}
					case "OrderSegmentId" :
					{
						// OrderSegmentId becomes 0 on a JSON null, while InventoryId, RepairItemId
						// and ServiceTechId stay null.
						instance.OrderSegmentId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "ProductInoperable" :
					{
						// ProductInoperable is nullable, so a JSON null stays null instead of
						// becoming false as IsDeleted does.
						instance.ProductInoperable = reader.ReadAsBoolean();
						break;
					}
					case "Quantity" :
					{
						// Quantity is read as a nullable double. For example, 2 becomes 2.0, and
						// null stays null.
						instance.Quantity = reader.ReadAsDouble();
						break;
					}
					case "RepairItemId" :
					{
						instance.RepairItemId = reader.ReadAsInt32();
						break;
					}
					case "ServiceTechId" :
					{
						instance.ServiceTechId = reader.ReadAsInt32();
						break;
					}
					case "Inventory" :
					{
						// Advancing onto the value lets the next line test for a JSON null before
						// deserializing.
						reader.Read();
						// A non-null Inventory is deserialized through the serializer, so a
						// converter registered for Inventory can handle it.
						instance.Inventory = reader.TokenType == JsonToken.Null ? null : (Inventory)serializer.Deserialize<Inventory>(reader);
						break;
					}
					case "OrderSegment" :
					{
						reader.Read();
						instance.OrderSegment = reader.TokenType == JsonToken.Null ? null : (OrderSegment)serializer.Deserialize<OrderSegment>(reader);
						break;
					}
					case "RepairItem" :
					{
						reader.Read();
						instance.RepairItem = reader.TokenType == JsonToken.Null ? null : (RepairItem)serializer.Deserialize<RepairItem>(reader);
						break;
					}
					case "ServiceTech" :
					{
						reader.Read();
						// ServiceTech follows the same pattern: null is stored directly, and
						// anything else is deserialized as a ServiceTech.
						instance.ServiceTech = reader.TokenType == JsonToken.Null ? null : (ServiceTech)serializer.Deserialize<ServiceTech>(reader);
						break;
					}
					default:
					{
						// UDF-prefixed properties are kept as strings in
						// UserDefinedValuesFromServer, keyed by their names.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Unknown properties are skipped whole, so nested content does not
							// break the loop.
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
			// Only the exact PartCausingFailure type is claimed.
			return objectType == typeof(PartCausingFailure);
		}

		/// <summary>
		/// False tells Json.NET not to call WriteJson.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
