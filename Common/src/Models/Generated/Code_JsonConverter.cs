using SQLite;
using System;
using System.Linq;

namespace Common.Models.Generated
{
	public class Code_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		/// <summary>
		/// Reads a Code record from JSON with Newtonsoft.Json, setting each recognised flat field
		/// from the next token. It has no nested objects, so every property is either a scalar, a
		/// "UDF" entry kept in UserDefinedValuesFromServer, or skipped. A JSON null for a number,
		/// flag or date becomes that type's default, and writing is left to the serializer.
		/// </summary>
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Code));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// A non-object token, including a JSON null, produces null.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new Code();
			var memberName = String.Empty;
			// Stops at the closing brace, leaving the reader there as the serializer expects after
			// a converter returns.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "CodeCategory":
						model.CodeCategory = reader.ReadAsString();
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
						// "Id": null yields 0, since a null from ReadAsInt32 falls back to
						// default(Int32).
						model.Id = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "IsDeleted":
						model.IsDeleted = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "SortOrder":
						model.SortOrder = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Value":
						model.Value = reader.ReadAsString();
						break;
					default:
						// Any other property whose name starts with "UDF" keeps its raw string
						// form, keyed by its full name.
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
			return (objectType == typeof(Code));
		}
		
		/// <summary>
		/// False means serialization does not go through this converter; only ReadJson is used.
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
