using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionQuestionChoiceResult to JSON and back
/// </summary>
public class InspectionQuestionChoiceResult_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionQuestionChoiceResult to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionQuestionChoiceResult));
	}

	/// <summary>
	/// Reads an instance of InspectionQuestionChoiceResult from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionQuestionChoiceResult();
		var val = string.Empty;
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				case "CompletedDateTime":
					// Stays null on a JSON null, unlike CreatedDateTime, which becomes
					// DateTime.MinValue.
					obj.CompletedDateTime = reader.ReadAsDateTime();
					break;
				case "CompletedTechId":
					// Nullable like InspectionQuestionResultId, while InspectionQuestionChoiceId
					// falls back to 0.
					obj.CompletedTechId = reader.ReadAsInt32();
					break;
				case "CreatedDateTime":
					obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					break;
				case "CreatedUserId":
					obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "DeletedDateTime":
					obj.DeletedDateTime = reader.ReadAsDateTime();
					break;
				case "Id":
					obj.Id = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionQuestionChoiceId":
					obj.InspectionQuestionChoiceId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionQuestionResultId":
					obj.InspectionQuestionResultId = reader.ReadAsInt32();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "LastUpdatedDateTime":
					obj.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					break;
				case "LastUpdatedUserId":
					obj.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "Selected":
					// A JSON null stays null, so an unanswered choice is not read as an explicit false.
					obj.Selected = reader.ReadAsBoolean();
					break;
				case "CompletedTech":
					// read sub object
					reader.Read();
					// CompletedTech and ServiceTech are both read as ServiceTech, each into its
					// own object even when the JSON is identical.
					obj.CompletedTech = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<ServiceTech>(reader);
					break;
				case "InspectionQuestionChoice":
					// read sub object
					reader.Read();
					obj.InspectionQuestionChoice = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestionChoice>(reader);
					break;
				case "InspectionQuestionResult":
					// read sub object
					reader.Read();
					obj.InspectionQuestionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestionResult>(reader);
					break;
				case "ServiceTech":
					// read sub object
					reader.Read();
					obj.ServiceTech = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<ServiceTech>(reader);
					break;
				case "InspectionResult":
					// read sub object
					reader.Read();
					// Here InspectionResult is a list, not a single object.
					obj.InspectionResult = serializer.Deserialize<List<InspectionResult>>(reader);
					break;
				default:
					if (val.StartsWith("UDF")) 
					{
						obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
					}
					else
					{
						// Skip consumes the unrecognized value whole, so the next loop Read starts
						// at a property name.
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
		return (objectType == typeof(InspectionQuestionChoiceResult));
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
