/*
 * Reads a Company from JSON with Newtonsoft.Json, setting its identity, naming, connection and
 * audit fields, and reading CompanySystemVersion as plain text. Six child collections are each
 * deserialized through the same serializer: groups, users, user roles, languages, roles and role
 * rights. Any converters that serializer holds, for example for CompanyUser, therefore apply to
 * the list items. ConnectionId and IsProduction stay null on a JSON null, while required numbers,
 * flags and dates take type defaults. "UDF"-prefixed names are kept as strings, and other unknown
 * properties are skipped.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Models.Generated
{
	public class Company_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Company));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// Only an object start produces a Company; anything else returns null.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new Company();
			var memberName = String.Empty;
			// Each iteration consumes a name and its full value, including nested arrays, so the
			// next Read lands on the next name or the closing brace.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "ClientId":
						model.ClientId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "CompanyGUID":
						model.CompanyGUID = reader.ReadAsString();
						break;
					case "CompanyName":
						model.CompanyName = reader.ReadAsString();
						break;
					case "CompanySystemVersion":
						// Read as a string here, whatever the shape of a separate version record.
						model.CompanySystemVersion = reader.ReadAsString();
						break;
					case "ConnectionId":
						// Assigned without a fallback, so "ConnectionId": null stays null.
						model.ConnectionId = reader.ReadAsInt32();
						break;
					case "ConnectionStringName":
						model.ConnectionStringName = reader.ReadAsString();
						break;
					case "CreatedDateTime":
						model.CreatedDateTime = (reader.ReadAsDateTime() ?? new DateTime());
						break;
					case "CreatedUserId":
						model.CreatedUserId = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "HubSpotId":
						model.HubSpotId = reader.ReadAsString();
						break;
					case "Id":
						model.Id = (reader.ReadAsInt32() ?? default(System.Int32));
						break;
					case "IsDeleted":
						model.IsDeleted = (reader.ReadAsBoolean() ?? default(System.Boolean));
						break;
					case "IsProduction":
						// Nullable flag: a JSON null keeps IsProduction null instead of false.
						model.IsProduction = reader.ReadAsBoolean();
						break;
					case "CompanyGroup":
						// Each list case first moves onto the array start token, because
						// Deserialize reads from the current token.
						reader.Read();
						model.CompanyGroup = serializer.Deserialize<System.Collections.Generic.List<CompanyGroup>>(reader);
						break;
					case "CompanyUser":
						reader.Read();
						// A nested CompanyUser may carry its own Company object, which is read
						// again through this serializer.
						model.CompanyUser = serializer.Deserialize<System.Collections.Generic.List<CompanyUser>>(reader);
						break;
					case "CompanyUserRole":
						reader.Read();
						model.CompanyUserRole = serializer.Deserialize<System.Collections.Generic.List<CompanyUserRole>>(reader);
						break;
					case "LocalizedLanguage":
						reader.Read();
						model.LocalizedLanguage = serializer.Deserialize<System.Collections.Generic.List<LocalizedLanguage>>(reader);
						break;
					case "Role":
						reader.Read();
						model.Role = serializer.Deserialize<System.Collections.Generic.List<Role>>(reader);
						break;
					case "RoleRight":
						reader.Read();
						model.RoleRight = serializer.Deserialize<System.Collections.Generic.List<RoleRight>>(reader);
						break;
					default:
						if (memberName.StartsWith("UDF"))
						{
							// For example, "UDF4": "x" becomes the entry "UDF4" with value "x".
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
			// Exact type check only; derived types are not claimed by this converter.
			return (objectType == typeof(Company));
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
