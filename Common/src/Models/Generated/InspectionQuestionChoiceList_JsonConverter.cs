using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionQuestionChoiceList to JSON and back
/// </summary>
public class InspectionQuestionChoiceList_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionQuestionChoiceList to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionQuestionChoiceList));
	}

	/// <summary>
	/// Reads an instance of InspectionQuestionChoiceList from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionQuestionChoiceList();
		var val = string.Empty;
		// Each Read moves to the next property name. The loop stops on EndObject, leaving the
		// reader there for the serializer.
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				case "Active":
					obj.Active = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "CreatedDateTime":
					obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					break;
				case "CreatedUserId":
					obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "Description":
					obj.Description = reader.ReadAsString();
					break;
				case "Id":
					obj.Id = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionQuestionChoiceListLinkId":
					obj.InspectionQuestionChoiceListLinkId = reader.ReadAsString();
					break;
				case "InspectionQuestionChoiceListName":
					obj.InspectionQuestionChoiceListName = reader.ReadAsString();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "Notes":
					obj.Notes = reader.ReadAsString();
					break;
				case "Published":
					// A JSON null gives false for Active and Published alike.
					obj.Published = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "VersionNumber":
					// A JSON null gives version 0.
					obj.VersionNumber = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionQuestion":
					// read sub object
					reader.Read();
					// Both child lists are taken as sent. Entries marked IsDeleted are not
					// filtered out here.
					obj.InspectionQuestion = serializer.Deserialize<List<InspectionQuestion>>(reader);
					break;
				case "InspectionQuestionChoice":
					// read sub object
					reader.Read();
					obj.InspectionQuestionChoice = serializer.Deserialize<List<InspectionQuestionChoice>>(reader);
					break;
				default:
					if (val.StartsWith("UDF")) 
					{
						obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
					}
					else
					{
						// Skip consumes the value of an unrecognized name, including any nested
						// objects or arrays.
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
		// Exact type match only; derived types are not handled.
		return (objectType == typeof(InspectionQuestionChoiceList));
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
