using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Models.Generated
{
	public class CellButton_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CellButton));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// Only an object start produces a model; a JSON null here returns null.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CellButton();
			var memberName = String.Empty;
			// Each iteration consumes one property and its whole value, so the next Read always
			// lands on either a property name or the closing brace.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "ActiveColor":
						model.ActiveColor = reader.ReadAsString();
						break;
					case "CellButtonActionTypeId":
						// Assigned without a fallback, so "CellButtonActionTypeId": null stays
						// null instead of becoming 0.
						model.CellButtonActionTypeId = reader.ReadAsInt32();
						break;
					case "CodeNumber":
						model.CodeNumber = reader.ReadAsString();
						break;
					case "Comments":
						model.Comments = reader.ReadAsString();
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
					case "IsPrimary":
						model.IsPrimary = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "LinkedObjectId":
						// Nullable in the same way: a JSON null keeps LinkedObjectId null.
						model.LinkedObjectId = reader.ReadAsInt32();
						break;
					case "LinkedObjectType":
						model.LinkedObjectType = reader.ReadAsString();
						break;
					case "SortOrder":
						// SortOrder has no null state: a JSON null becomes 0.
						model.SortOrder = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "TargetPage":
						model.TargetPage = reader.ReadAsString();
						break;
					case "Value":
						model.Value = reader.ReadAsString();
						break;
					case "CellButtonActionType":
						// Step onto the value first, so a JSON null can be recognised and stored
						// as null without deserializing.
						reader.Read();
						model.CellButtonActionType = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<CellButtonActionType>(reader);
						break;
					case "CellButtonActionCondition":
						// The array is read from its start token; the serializer consumes
						// everything up to the matching end bracket.
						reader.Read();
						model.CellButtonActionCondition = serializer.Deserialize<System.Collections.Generic.List<CellButtonActionCondition>>(reader);
						break;
					default:
						// UDF values are read as strings whatever the field; later ones with the
						// same name replace earlier ones.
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
			// Exact equality, so types derived from CellButton are not claimed by this converter.
			return (objectType == typeof(CellButton));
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
