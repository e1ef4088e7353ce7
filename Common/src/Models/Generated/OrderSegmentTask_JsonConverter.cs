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
	/// Json.NET uses this converter to read an OrderSegmentTask from a JSON object, one property at
	/// a time. Each call builds a new instance and never fills existingValue.
	/// </summary>
	public class OrderSegmentTask_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(OrderSegmentTask));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A JSON null, or any token that does not open an object, yields null and no task.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			// Properties missing from the JSON keep whatever the OrderSegmentTask constructor
			// gives them.
			OrderSegmentTask instance = new OrderSegmentTask();
			string lastPropertyName = string.Empty;

			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				// Names are matched with exact case. For example, "taskName" does not match
				// "TaskName", falls to the default branch and is skipped. If a name appears twice,
				// the later value overwrites the earlier one.
				switch (propertyName = lastPropertyName = reader.Value.ToString())
				{
					case "CompletedById" :
					{
						// CompletedById is read without GetValueOrDefault, so a JSON null stays
						// null. In contrast, OrderSegmentId and TaskNumber below turn null into 0.
						instance.CompletedById = reader.ReadAsInt32();
						break;
					}
					case "CompletedDateTime" :
					{
						// A completion time given as null stays null, while CreatedDateTime just
						// below becomes DateTime.MinValue.
						instance.CompletedDateTime = reader.ReadAsDateTime();
						break;
					}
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
						instance.IntegrationId = reader.ReadAsInt32();
						break;
					}
					case "IsCompleted" :
					{
						// A JSON null leaves IsCompleted false.
						instance.IsCompleted = reader.ReadAsBoolean().GetValueOrDefault();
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
					case "OrderSegmentId" :
					{
						instance.OrderSegmentId = reader.ReadAsInt32().GetValueOrDefault();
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
						// ReadAsByte reads VistaSMCo as a nullable byte, so a JSON null stays
						// null.
						instance.VistaSMCo = reader.ReadAsByte();
						break;
					}
					case "Employee" :
					{
						// The reader steps onto the value before the null check, because the
						// switch has only consumed the property name.
						reader.Read();
						instance.Employee = reader.TokenType == JsonToken.Null ? null : (Employee)serializer.Deserialize<Employee>(reader);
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
						// A non-null RepairItem is handed to the serializer, so any converter
						// registered for that type handles it.
						instance.RepairItem = reader.TokenType == JsonToken.Null ? null : (RepairItem)serializer.Deserialize<RepairItem>(reader);
						break;
					}
					default:
					{
						// UDF-prefixed values are read with ReadAsString and stored in
						// UserDefinedValuesFromServer under the property name.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skipping the full value keeps the loop aligned on the next property
							// name, even when the unknown value is an object or an array.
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
			// Only the exact OrderSegmentTask type matches, so this converter does not pick up a
			// derived type.
			return objectType == typeof(OrderSegmentTask);
		}

		/// <summary>
		/// False keeps Json.NET from calling WriteJson, so output uses default serialization.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
