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
	/// This converter reads an OrderStatus from a JSON object by switching on each property name.
	/// Writing is left to default serialization.
	/// </summary>
	public class OrderStatus_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(OrderStatus));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Any token other than the start of an object, such as a JSON null, gives a null
			// result.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			OrderStatus instance = new OrderStatus();
			string lastPropertyName = string.Empty;

			// The loop reads a name and then its value, and stops on the closing brace without
			// consuming anything past it.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				switch (propertyName = lastPropertyName = reader.Value.ToString())
				{
					case "CodeNumber" :
					{
						// String properties such as CodeNumber take the text as given, and a JSON
						// null stays null.
						instance.CodeNumber = reader.ReadAsString();
						break;
					}
					case "Comments" :
					{
						instance.Comments = reader.ReadAsString();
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
					case "PortalFVSLevelId" :
					{
						// PortalFVSLevelId stays nullable, so a JSON null is kept as null.
						instance.PortalFVSLevelId = reader.ReadAsInt32();
						break;
					}
					case "SortOrder" :
					{
						// SortOrder falls back to 0 when the JSON value is null.
						instance.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "Value" :
					{
						instance.Value = reader.ReadAsString();
						break;
					}
					default:
					{
						// Extra properties named like "UDF1" go into UserDefinedValuesFromServer
						// as strings.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skip consumes the unknown property's entire value so the loop
							// resumes at the next name.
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
			return objectType == typeof(OrderStatus);
		}

		/// <summary>
		/// With CanWrite false, Json.NET does not route writing through WriteJson.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
