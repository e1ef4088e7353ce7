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
	/// This converter reads an OrderTemplateSegmentTask from a JSON object by switching on property
	/// names, and deserializes the nested RepairItem through the serializer. Writing is left to
	/// default serialization.
	/// </summary>
	public class OrderTemplateSegmentTask_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(OrderTemplateSegmentTask));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null, or any non-object token, gives null.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			OrderTemplateSegmentTask instance = new OrderTemplateSegmentTask();
			string lastPropertyName = string.Empty;

			// The reader advances one token at a time and stops at the closing brace.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				// Names must match exactly, including case. A repeated name overwrites the earlier
				// value.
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
					case "Description" :
					{
						instance.Description = reader.ReadAsString();
						break;
					}
					case "Id" :
					{
						instance.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "IntegrationId" :
					{
						// IntegrationId and RepairItemId are nullable and keep a JSON null as
						// null.
						instance.IntegrationId = reader.ReadAsInt32();
						break;
					}
					case "IsDeleted" :
					{
						instance.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					}
					case "Notes" :
					{
						instance.Notes = reader.ReadAsString();
						break;
					}
					case "OrderTemplateSegmentId" :
					{
						// OrderTemplateSegmentId, TaskNumber and TaskSort turn a JSON null into 0.
						instance.OrderTemplateSegmentId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "RepairItemId" :
					{
						instance.RepairItemId = reader.ReadAsInt32();
						break;
					}
					case "TaskName" :
					{
						instance.TaskName = reader.ReadAsString();
						break;
					}
					case "TaskNumber" :
					{
						instance.TaskNumber = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "TaskSort" :
					{
						instance.TaskSort = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "VistaSMCo" :
					{
						// VistaSMCo is read as a nullable byte, so null stays null.
						instance.VistaSMCo = reader.ReadAsByte();
						break;
					}
					case "RepairItem" :
					{
						// The reader steps onto the value so the null check sees the value's
						// token, not the property name.
						reader.Read();
						// A non-null RepairItem goes through the serializer, so a converter
						// registered for that type is used.
						instance.RepairItem = reader.TokenType == JsonToken.Null ? null : (RepairItem)serializer.Deserialize<RepairItem>(reader);
						break;
					}
					default:
					{
						// Extra UDF-prefixed properties are stored as strings under their original
						// names.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skip consumes the entire unknown value so the loop stays on property
							// names.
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
			// The check is for the exact type only, so derived types are not handled here.
			return objectType == typeof(OrderTemplateSegmentTask);
		}

		/// <summary>
		/// False leaves writing to Json.NET's default serialization.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
