using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionPageResult to JSON and back
/// </summary>
public class InspectionPageResult_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionPageResult to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionPageResult));
	}

	/// <summary>
	/// Reads an instance of InspectionPageResult from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionPageResult();
		var val = string.Empty;
		// Property names are matched case-sensitively. A name that appears twice is read twice,
		// and the later value wins.
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				case "Added":
					obj.Added = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "CreatedDateTime":
					obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					break;
				case "CreatedUserId":
					obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "Id":
					obj.Id = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionPageId":
					obj.InspectionPageId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionResultId":
					obj.InspectionResultId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "CreatedUser":
					// read sub object
					reader.Read();
					// CreatedUser and LastUpdatedUser are both read as Employee. A JSON null
					// leaves the reference null without calling the serializer.
					obj.CreatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
					break;
				case "InspectionPage":
					// read sub object
					reader.Read();
					obj.InspectionPage = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionPage>(reader);
					break;
				case "InspectionResult":
					// read sub object
					reader.Read();
					obj.InspectionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionResult>(reader);
					break;
				case "LastUpdatedUser":
					// read sub object
					reader.Read();
					obj.LastUpdatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
					break;
				case "InspectionSectionResult":
					// read sub object
					reader.Read();
					// Unlike the single references, the list has no null check, so a JSON null is
					// handed straight to the serializer.
					obj.InspectionSectionResult = serializer.Deserialize<List<InspectionSectionResult>>(reader);
					break;
				default:
					// The prefix test is case-sensitive, so "udf1" falls to Skip below. For
					// example, "UDF1": 5 is stored as the string "5".
					if (val.StartsWith("UDF")) 
					{
						obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
					}
					else
					{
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
		return (objectType == typeof(InspectionPageResult));
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON.
	/// </summary>	
	public override bool CanWrite
	{
		get
		{
			// With false, the serializer never calls WriteJson and writes InspectionPageResult
			// with its default handling.
			return false;
		}
	}
}
}
