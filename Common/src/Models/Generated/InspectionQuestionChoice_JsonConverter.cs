using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionQuestionChoice to JSON and back
/// </summary>
public class InspectionQuestionChoice_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionQuestionChoice to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionQuestionChoice));
	}

	/// <summary>
	/// Reads an instance of InspectionQuestionChoice from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// A non-object token gives null, and the caller's reader position is left unchanged.
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionQuestionChoice();
		var val = string.Empty;
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				case "Comments":
					obj.Comments = reader.ReadAsString();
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
				case "InspectionQuestionChoiceLinkId":
					obj.InspectionQuestionChoiceLinkId = reader.ReadAsString();
					break;
				case "InspectionQuestionChoiceListId":
					// A JSON null gives 0 here, but SubInspectionId below keeps it as null.
					obj.InspectionQuestionChoiceListId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "SortOrder":
					obj.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "SubInspectionId":
					obj.SubInspectionId = reader.ReadAsInt32();
					break;
				case "Value":
					// Kept as a string whatever its JSON type, so a number such as 3 becomes "3".
					obj.Value = reader.ReadAsString();
					break;
				case "InspectionQuestionChoiceList":
					// read sub object
					reader.Read();
					obj.InspectionQuestionChoiceList = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestionChoiceList>(reader);
					break;
				case "SubInspection":
					// read sub object
					reader.Read();
					// Read as a full Inspection. Its nested content is deserialized recursively,
					// so depth follows the JSON.
					obj.SubInspection = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Inspection>(reader);
					break;
				case "InspectionQuestionChoiceResult":
					// read sub object
					reader.Read();
					obj.InspectionQuestionChoiceResult = serializer.Deserialize<List<InspectionQuestionChoiceResult>>(reader);
					break;
				default:
					if (val.StartsWith("UDF")) 
					{
						// The key is the full property name, prefix included.
						obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
					}
					else
					{
						// Unknown names are ignored rather than rejected, and their values are
						// consumed whole.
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
		return (objectType == typeof(InspectionQuestionChoice));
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
