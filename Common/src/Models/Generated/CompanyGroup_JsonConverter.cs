/*
 * Reads a CompanyGroup from JSON with Newtonsoft.Json, walking its properties once and filling the
 * company link, group names and audit fields. A nested Company object is deserialized through the
 * same serializer, so any converter it holds for Company also applies. Names beginning with "UDF"
 * are kept as strings in UserDefinedValuesFromServer, and other unrecognised properties are
 * skipped.
 */
using SQLite;
using System;
using System.Linq;

namespace Common.Models.Generated
{
	public class CompanyGroup_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CompanyGroup));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// A non-object token produces null instead of an empty model.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CompanyGroup();
			var memberName = String.Empty;
			// The loop ends on the closing brace, leaving the reader where the serializer resumes.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "CompanyId":
						// CompanyId cannot be null on the model: a JSON null becomes 0.
						model.CompanyId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "CreatedDateTime":
						model.CreatedDateTime = (reader.ReadAsDateTime() ?? new DateTime());
						break;
					case "CreatedUserId":
						model.CreatedUserId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Group":
						model.Group = reader.ReadAsString();
						break;
					case "GroupName":
						model.GroupName = reader.ReadAsString();
						break;
					case "Id":
						model.Id = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "IsDeleted":
						model.IsDeleted = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "Company":
						// Advance onto the Company value before testing it; a JSON null sets
						// Company to null without calling the serializer.
						reader.Read();
						model.Company = reader.TokenType == Newtonsoft.Json.JsonToken.Null ? null : serializer.Deserialize<Company>(reader);
						break;
					default:
						// The full property name, prefix included, is used as the dictionary key;
						// a repeated name overwrites the earlier entry.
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
			// Only the exact CompanyGroup type is claimed.
			return (objectType == typeof(CompanyGroup));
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
