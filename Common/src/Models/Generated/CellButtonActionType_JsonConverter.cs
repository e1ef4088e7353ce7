/*
 * Reads a CellButtonActionType from JSON property by property with Newtonsoft.Json. Scalar fields
 * are set from typed ReadAs calls, and a JSON null is mapped to the type's default. The CellButton
 * property holds a list and is passed to the serializer, and any "UDF"-prefixed property is kept
 * as a string in UserDefinedValuesFromServer. The converter claims only the exact
 * CellButtonActionType type and does not handle writing.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Models.Generated
{
	public class CellButtonActionType_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CellButtonActionType));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// A JSON null or any other non-object token gives null instead of a model.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CellButtonActionType();
			var memberName = String.Empty;
			// The loop runs while the next token is a property name; reaching the end brace, or
			// running out of input, returns whatever has been filled so far.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "CodeNumber":
						model.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						model.Comments = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						// A JSON null date becomes new DateTime(), that is DateTime.MinValue,
						// rather than staying null.
						model.CreatedDateTime = (reader.ReadAsDateTime() ?? new DateTime());
						break;
					case "CreatedUserId":
						model.CreatedUserId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Id":
						model.Id = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "IsDeleted":
						model.IsDeleted = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "ShowAcknowledgement":
						// A null flag reads as false, just like an explicit false.
						model.ShowAcknowledgement = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "SortOrder":
						model.SortOrder = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Value":
						model.Value = reader.ReadAsString();
						break;
					case "CellButton":
						// The Read moves onto the array token, because Deserialize starts from the
						// reader's current token. Unlike single nested objects, a null token here
						// is handed to Deserialize as it is.
						reader.Read();
						model.CellButton = serializer.Deserialize<System.Collections.Generic.List<CellButton>>(reader);
						break;
					default:
						// Case-sensitive prefix test: "udf1" would fall through to Skip.
						if (memberName.StartsWith("UDF"))
						{
							model.UserDefinedValuesFromServer[memberName] = reader.ReadAsString();
						}
						else
						{
							// If we don't recognize the property, advance to the next item
							reader.Skip();
						}
						break;
				}
			}
			return model;
		}
		
		public override Boolean CanConvert(System.Type objectType)
		{
			return (objectType == typeof(CellButtonActionType));
		}
		
		public override Boolean CanWrite
		{
			get
			{
				return false;
			}
		}
	}
	
}
