/*
 * Reads a CommunicationType from JSON in one pass with Newtonsoft.Json, copying its code, value,
 * comment, sort and audit fields. Numbers, flags and dates fall back to their type default when
 * the JSON holds null. Properties beginning with "UDF" go into UserDefinedValuesFromServer, and
 * other unknown names are skipped. The converter applies only to the exact CommunicationType type
 * and leaves output to the serializer.
 */
using SQLite;
using System;
using System.Linq;

namespace Common.Models.Generated
{
	public class CommunicationType_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CommunicationType));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// Returning null here covers a JSON null as well as any non-object value.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CommunicationType();
			var memberName = String.Empty;
			// Property names are compared case-sensitively, so differently cased names drop to the
			// default branch.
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
						// A JSON null date becomes new DateTime(), which is DateTime.MinValue.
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
					case "SortOrder":
						// A missing order value in the JSON leaves whatever the constructor set,
						// while an explicit null sets 0.
						model.SortOrder = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "Value":
						model.Value = reader.ReadAsString();
						break;
					default:
						// For example, "UDF2": "x" stores "x" under the key "UDF2".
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
			return (objectType == typeof(CommunicationType));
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
