/*
 * Reads a CompanySystemVersion from JSON with Newtonsoft.Json, filling the version parts and audit
 * fields in one pass over the object's properties. The major and minor parts are read as bytes,
 * the release part as a 16-bit value and the build as a 32-bit value. The ReadAsByte and
 * ReadAsShort calls resolve through the Common.Extensions import, and a null result from them
 * falls back to 0. "UDF" names are kept as strings, and other unknown properties are skipped.
 */
using Common.Extensions;
using SQLite;
using System;
using System.Linq;

namespace Common.Models.Generated
{
	public class CompanySystemVersion_JsonConverter : Newtonsoft.Json.JsonConverter
	{
		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(CompanySystemVersion));
		}
		
		public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			// Non-object input, such as a JSON null, returns null.
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
			{
				return null;
			}
		
			var model = new CompanySystemVersion();
			var memberName = String.Empty;
			// Matching is by exact, case-sensitive property name.
			while (reader.Read() && reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
			{
				switch (memberName = reader.Value.ToString())
				{
					case "BuildVersion":
						model.BuildVersion = (reader.ReadAsInt32() ?? default(System.Int32));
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
					case "MajorVersion":
						// A null byte result maps to 0; for example, "MajorVersion": null gives
						// MajorVersion 0.
						model.MajorVersion = (reader.ReadAsByte() ?? default(System.Byte));
						break;
					case "MinorVersion":
						model.MinorVersion = (reader.ReadAsByte() ?? default(System.Byte));
						break;
					case "ReleaseVersion":
						// ReleaseVersion is an Int16, so a null result falls back to
						// default(Int16), which is 0.
						model.ReleaseVersion = (reader.ReadAsShort() ?? default(System.Int16));
						break;
					default:
						if (memberName.StartsWith("UDF"))
						{
							// UDF values land in UserDefinedValuesFromServer under their full
							// name.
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
			return (objectType == typeof(CompanySystemVersion));
		}
		
		/// <summary>
		/// Writing uses the serializer's default handling, not this converter.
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
