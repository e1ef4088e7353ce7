/*
 * Reads a CompanyNote from JSON with Newtonsoft.Json, taking its company and note-type ids, its
 * text contents and its audit fields. The nested CompanyNoteType object is deserialized through
 * the same serializer after a null check. Names starting with "UDF" become string entries in
 * UserDefinedValuesFromServer, and other unknown names are skipped with their values. A JSON null
 * for a required number, flag or date becomes that type's default.
 */
using SQLite;
using System;
using System.Linq;

namespace Common.Models.Generated
{
	public class CompanyNote_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CompanyNote));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// A JSON null or other non-object value returns null.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CompanyNote();
			var memberName = String.Empty;
			// The reader is left on the closing brace when the loop exits.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "CompanyId":
						model.CompanyId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "CompanyNoteTypeId":
						// A null note type id reads as 0, which cannot be told apart from an
						// explicit 0.
						model.CompanyNoteTypeId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Contents":
						model.Contents = reader.ReadAsString();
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
					case "CompanyNoteType":
						// Step onto the value first, so a JSON null becomes a null CompanyNoteType
						// and the serializer is only called for a real object.
						reader.Read();
						model.CompanyNoteType = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<CompanyNoteType>(reader);
						break;
					default:
						// For example, "UDF10": 5 is read through ReadAsString and stored under
						// "UDF10".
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
			// Exact type match only.
			return (objectType == typeof(CompanyNote));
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
