/*
 * Builds a CellButtonActionCondition from JSON in a single forward pass with Newtonsoft.Json,
 * rather than relying on reflection-based binding. ReadJson walks the object's properties in order
 * and fills scalar fields directly. It hands the nested CellButton object back to the serializer
 * and collects every property whose name begins with "UDF" into UserDefinedValuesFromServer.
 * CanConvert limits the converter to this exact type, and CanWrite false leaves writing to the
 * serializer.
 */
using SQLite;
using System;
using System.Linq;

namespace Common.Models.Generated
{
	public class CellButtonActionCondition_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CellButtonActionCondition));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// The reader arrives on the value's first token, so anything other than an object
			// start, such as a JSON null, returns null and no model is built.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CellButtonActionCondition();
			var memberName = String.Empty;
			// Each Read steps to the next property name. The loop stops on the closing brace,
			// which leaves the reader on the object's last token for the caller. Property names
			// are matched case-sensitively, so "id" would not set Id.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "CellButtonId":
						// ReadAsInt32 consumes the value token itself and returns null for a JSON
						// null, which is turned into 0 here; for example, "CellButtonId": null
						// gives 0.
						model.CellButtonId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "ConditionValue":
						model.ConditionValue = reader.ReadAsString();
						break;
					case "CreatedDateTime":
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
					case "LinkedObjectId":
						model.LinkedObjectId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "LinkedObjectType":
						model.LinkedObjectType = reader.ReadAsString();
						break;
					case "PostActionTriggerValue":
						model.PostActionTriggerValue = reader.ReadAsString();
						break;
					case "CellButton":
						// A nested object needs an explicit Read to move off the property name
						// onto its value, so the null test and Deserialize both see that value.
						reader.Read();
						model.CellButton = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<CellButton>(reader);
						break;
					default:
						// A name such as "UDF3" with value "abc" is stored under the key "UDF3",
						// and a repeated UDF name overwrites the earlier entry.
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
			return (objectType == typeof(CellButtonActionCondition));
		}
		
		/// <summary>
		/// Returning false makes the serializer write this type with its default handling, so only
		/// reading goes through this converter.
		/// </summary>
		public override Boolean CanWrite
		{
			get
			{
				return false;
			}
		}
	}
	
}
