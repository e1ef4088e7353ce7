using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionPage to JSON and back
/// </summary>
public class InspectionPage_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionPage to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionPage));
	}

	/// <summary>
	/// Reads an instance of InspectionPage from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// Anything but an object, JSON null included, yields null without moving the reader.
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionPage();
		var val = string.Empty;
		// Ends on the EndObject token, which is where the serializer expects the reader to be
		// left.
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				case "CreatedDateTime":
					// A JSON null becomes DateTime.MinValue, and a null integer below becomes 0.
					obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					break;
				case "CreatedUserId":
					obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "Id":
					obj.Id = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionId":
					obj.InspectionId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "Notes":
					obj.Notes = reader.ReadAsString();
					break;
				case "PageLabel":
					obj.PageLabel = reader.ReadAsString();
					break;
				case "SortOrder":
					obj.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "Inspection":
					// read sub object
					reader.Read();
					// Deserialize consumes the whole value, so the next loop Read lands on the
					// following property name.
					obj.Inspection = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Inspection>(reader);
					break;
				case "InspectionPageResult":
					// read sub object
					reader.Read();
					obj.InspectionPageResult = serializer.Deserialize<List<InspectionPageResult>>(reader);
					break;
				case "InspectionSection":
					// read sub object
					reader.Read();
					obj.InspectionSection = serializer.Deserialize<List<InspectionSection>>(reader);
					break;
				default:
					if (val.StartsWith("UDF")) 
					{
						// UserDefinedValuesFromServer must already exist; a repeated UDF key keeps
						// the last value.
						obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
					}
					else
					{
						// Skips the whole value, nested objects and arrays included.
						reader.Skip();
					}
					break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Determines whether this instance can convert the specified object type.
	/// </summary>
	public override bool CanConvert(Type objectType)
	{
		return (objectType == typeof(InspectionPage));
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON.
	/// </summary>	
	public override bool CanWrite
	{
		get
		{
			return false;
		}
	}
}
}
