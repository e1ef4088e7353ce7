/*
 * Reads an InspectionQuestion from JSON by hand, walking the reader one property at a time and
 * setting the matching field, while writing is left to Json.NET's normal serialization. Scalar
 * values are read straight from the reader, while nested objects and lists are handed back to the
 * serializer. Property names starting with UDF go into UserDefinedValuesFromServer, and any other
 * unknown property is skipped so the read can go on.
 */
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Common.Models.Generated

{
/// <summary>
/// A class to handle JSON conversion from an instance of InspectionQuestion to JSON and back
/// </summary>
public class InspectionQuestion_JsonConverter : JsonConverter
{
	/// <summary>
	/// Writes an instance of InspectionQuestion to JSON 
	/// </summary>
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		serializer.Serialize(writer, value, typeof(InspectionQuestion));
	}

	/// <summary>
	/// Reads an instance of InspectionQuestion from JSON 
	/// </summary>
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// Any other token, including a JSON null, returns null without consuming anything.
		if (reader.TokenType != JsonToken.StartObject)
		{
			return null;
		}
		var obj = new InspectionQuestion();
		var val = string.Empty;
		// The loop ends on the object's EndObject token, leaving the reader where Json.NET expects
		// it after a converter returns.
		while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
		{
			val = ((string)reader.Value);
			switch(val)
			{
				// Each ReadAs call moves to the value and consumes it, so the next Read lands on
				// the next property name. GetValueOrDefault turns a JSON null into false, 0 or
				// DateTime.MinValue for non-nullable properties, while cases without it keep null.
				case "CanAdd":
					obj.CanAdd = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "CaseSensitivityId":
					obj.CaseSensitivityId = reader.ReadAsInt32();
					break;
				case "CommentLabel":
					obj.CommentLabel = reader.ReadAsString();
					break;
				case "CreatedDateTime":
					obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
					break;
				case "CreatedUserId":
					obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "DataMember":
					obj.DataMember = reader.ReadAsString();
					break;
				case "DecimalPrecision":
					obj.DecimalPrecision = reader.ReadAsInt32();
					break;
				case "ExceptionLogic":
					obj.ExceptionLogic = reader.ReadAsString();
					break;
				case "Id":
					obj.Id = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "InspectionQuestionChoiceListId":
					obj.InspectionQuestionChoiceListId = reader.ReadAsInt32();
					break;
				case "InspectionQuestionLinkId":
					obj.InspectionQuestionLinkId = reader.ReadAsString();
					break;
				case "InspectionSectionId":
					obj.InspectionSectionId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "IsDeleted":
					obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "ItemHeight":
					obj.ItemHeight = reader.ReadAsInt32();
					break;
				case "LabelAlignment":
					obj.LabelAlignment = reader.ReadAsString();
					break;
				case "LabelHeight":
					obj.LabelHeight = reader.ReadAsInt32();
					break;
				case "LabelLocation":
					obj.LabelLocation = reader.ReadAsString();
					break;
				case "LabelWidth":
					obj.LabelWidth = reader.ReadAsInt32();
					break;
				// ReadAsDouble also accepts an integer token, so 5 is stored as 5.0.
				case "Maximum":
					obj.Maximum = reader.ReadAsDouble();
					break;
				case "MaxStringLength":
					obj.MaxStringLength = reader.ReadAsInt32();
					break;
				case "Minimum":
					obj.Minimum = reader.ReadAsDouble();
					break;
				case "Notes":
					obj.Notes = reader.ReadAsString();
					break;
				case "QuestionLabel":
					obj.QuestionLabel = reader.ReadAsString();
					break;
				case "QuestionTypeId":
					obj.QuestionTypeId = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "Required":
					obj.Required = reader.ReadAsBoolean().GetValueOrDefault();
					break;
				case "SortOrder":
					obj.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
					break;
				case "ValidationExpression":
					obj.ValidationExpression = reader.ReadAsString();
					break;
				// Nested values need an explicit Read to reach the value token. A JSON null sets
				// the property to null; otherwise the serializer reads the whole object.
				case "CaseSensitivity":
					// read sub object
					reader.Read();
					obj.CaseSensitivity = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<CaseSensitivity>(reader);
					break;
				case "InspectionQuestionChoiceList":
					// read sub object
					reader.Read();
					obj.InspectionQuestionChoiceList = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionQuestionChoiceList>(reader);
					break;
				case "InspectionSection":
					// read sub object
					reader.Read();
					obj.InspectionSection = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<InspectionSection>(reader);
					break;
				case "QuestionType":
					// read sub object
					reader.Read();
					obj.QuestionType = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<QuestionType>(reader);
					break;
				case "InspectionQuestionResult":
					// read sub object
					reader.Read();
					// The list goes straight to the serializer, without the null check used for
					// single nested objects.
					obj.InspectionQuestionResult = serializer.Deserialize<List<InspectionQuestionResult>>(reader);
					break;
				default:
					// The prefix check is case-sensitive. The value is stored as a string under
					// the full property name, so "UDFColor":"red" gives the key "UDFColor" the
					// value "red", and a repeated name overwrites the earlier value.
					if (val.StartsWith("UDF")) 
					{
						obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
					}
					else
					{
						// Skip consumes the whole value, including any nested object or array, so
						// the next Read lands on the next property.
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
		// Only the exact type matches, not derived types.
		return (objectType == typeof(InspectionQuestion));
	}
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="T:Newtonsoft.Json.JsonConverter"/> can write JSON.
	/// </summary>	
	public override bool CanWrite
	{
		get
		{
			// Returning false makes Json.NET serialize InspectionQuestion normally instead of
			// calling WriteJson.
			return false;
		}
	}
}
}
