/* This file has been generated.  Do not change it. */

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using Common.Models;
using Common.Extensions;

namespace Common.Models.Generated
{
	/// <summary>
	/// This converter reads an OrderTemplateNote from a JSON object, including its nested
	/// attachment, employee and note type. Writing is left to default serialization.
	/// </summary>
	public class OrderTemplateNote_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(OrderTemplateNote));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Any token other than an object start returns null instead of a note.
			if (reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}

			// A fresh note is built on every call, and existingValue is ignored. Properties absent
			// from the JSON keep the values the constructor sets.
			OrderTemplateNote instance = new OrderTemplateNote();
			string lastPropertyName = string.Empty;

			// Each pass handles one property. The loop exits on the closing brace, leaving the
			// reader where Json.NET expects.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				String propertyName;
				switch (propertyName = lastPropertyName = reader.Value.ToString())
				{
					case "AttachmentId" :
					{
						// AttachmentId is nullable and keeps a JSON null as null.
						instance.AttachmentId = reader.ReadAsInt32();
						break;
					}
					case "Contents" :
					{
						instance.Contents = reader.ReadAsString();
						break;
					}
					case "CreatedDateTime" :
					{
						instance.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;
					}
					case "CreatedUserId" :
					{
						instance.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "Id" :
					{
						instance.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "IsDeleted" :
					{
						instance.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;
					}
					case "NoteTypeId" :
					{
						// NoteTypeId and OrderTemplateId turn a JSON null into 0.
						instance.NoteTypeId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "OrderTemplateId" :
					{
						instance.OrderTemplateId = reader.ReadAsInt32().GetValueOrDefault();
						break;
					}
					case "VistaSMCo" :
					{
						// VistaSMCo is read as a nullable byte, so a null stays null.
						instance.VistaSMCo = reader.ReadAsByte();
						break;
					}
					case "Attachment" :
					{
						// The reader moves onto the value first, because only the property name
						// has been read so far.
						reader.Read();
						// A null attachment is stored as null. Any other value is deserialized
						// through the serializer, so a converter registered for Attachment can
						// take over.
						instance.Attachment = reader.TokenType == JsonToken.Null ? null : (Attachment)serializer.Deserialize<Attachment>(reader);
						break;
					}
					case "Employee" :
					{
						reader.Read();
						instance.Employee = reader.TokenType == JsonToken.Null ? null : (Employee)serializer.Deserialize<Employee>(reader);
						break;
					}
					case "NoteType" :
					{
						reader.Read();
						instance.NoteType = reader.TokenType == JsonToken.Null ? null : (NoteType)serializer.Deserialize<NoteType>(reader);
						break;
					}
					default:
					{
						// Property names with the UDF prefix, such as "UDF2", are stored as
						// strings in UserDefinedValuesFromServer.
						if(lastPropertyName.StartsWith("UDF"))
						{
							instance.UserDefinedValuesFromServer[lastPropertyName] = reader.ReadAsString();
						}
						else
						{
							// Skip passes the whole unknown value, including nested objects or
							// arrays.
							reader.Skip();
						}
						break;
					}
				}
			}

			return instance;
		}

		public override bool CanConvert(Type objectType)
		{
			// Only the exact OrderTemplateNote type is matched.
			return objectType == typeof(OrderTemplateNote);
		}

		/// <summary>
		/// Returning false stops Json.NET from calling WriteJson.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}
	}
}
