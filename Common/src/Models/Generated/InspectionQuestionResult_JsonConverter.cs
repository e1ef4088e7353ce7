using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionQuestionResult to JSON and back
/// </summary>
public class InspectionQuestionResult_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionQuestionResult to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionQuestionResult));
	}

	/// <summary>
	/// Reads an instance of InspectionQuestionResult from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// JSON null or any non-object token gives null. No InspectionQuestionResult is created in
		// that case.
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionQuestionResult();
		var val = string.Empty;
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				case "Added":
					obj.Added = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "AttachmentId":
					// Stays null on a JSON null. The Attachment object below is read separately
					// and is not checked against this id.
					obj.AttachmentId = reader.ReadAsInt32();
					break;
				case "Comment":
					obj.Comment = reader.ReadAsString();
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
				case "InspectionQuestionId":
					obj.InspectionQuestionId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionResultId":
					// Nullable, while InspectionSectionResultId below becomes 0 on a JSON null.
					obj.InspectionResultId = reader.ReadAsInt32();
					break;
				case "InspectionSectionResultId":
					obj.InspectionSectionResultId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "Value":
					// Kept as a string whatever its JSON type; a number such as 12.5 becomes
					// "12.5".
					obj.Value = reader.ReadAsString();
					break;
				case "Attachment":
					// read sub object
					reader.Read();
					obj.Attachment = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Attachment>(reader);
					break;
				case "CreatedUser":
					// read sub object
					reader.Read();
					// CreatedUser and LastUpdatedUser are both Employee. A JSON null skips the
					// serializer and leaves the reference null.
					obj.CreatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
					break;
				case "InspectionQuestion":
					// read sub object
					reader.Read();
					obj.InspectionQuestion = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestion>(reader);
					break;
				case "InspectionResult":
					// read sub object
					reader.Read();
					obj.InspectionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionResult>(reader);
					break;
				case "InspectionSectionResult":
					// read sub object
					reader.Read();
					obj.InspectionSectionResult = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionSectionResult>(reader);
					break;
				case "LastUpdatedUser":
					// read sub object
					reader.Read();
					obj.LastUpdatedUser = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Employee>(reader);
					break;
				case "ChildInspectionResult":
					// read sub object
					reader.Read();
					// Each child InspectionResult is deserialized in full, so nesting depth
					// follows the JSON.
					obj.ChildInspectionResult = serializer.Deserialize<List<InspectionResult>>(reader);
					break;
				case "InspectionQuestionChoiceResult":
					// read sub object
					reader.Read();
					obj.InspectionQuestionChoiceResult = serializer.Deserialize<List<InspectionQuestionChoiceResult>>(reader);
					break;
				default:
					if (val.StartsWith("UDF")) 
					{
						// UserDefinedValuesFromServer must already exist. A repeated UDF key keeps
						// the last value.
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
		return (objectType == typeof(InspectionQuestionResult));
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON.
	/// </summary>	
	public override bool CanWrite
	{
		// With false, the serializer does not call WriteJson and writes InspectionQuestionResult
		// with its default handling.
		get
		{
			return false;
		}
	}
}
}
