/*
 * Populates an Executing record from JSON, reading each property's value straight after its name
 * and assigning it to the matching field. There are no nested objects, so every known property is
 * a scalar read. Unknown names are skipped, and UDF-prefixed ones are stored as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class Executing_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(Executing));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Anything but an object start returns null at once, before any token is consumed.
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new Executing();
			string name = string.Empty;

			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch(name = reader.Value.ToString())
				{
					case "AttachmentId":
						// AttachmentId and ErrorCodeNumber stay nullable, while Id and
						// CreatedUserId turn null into 0.
						container.AttachmentId = reader.ReadAsInt32();
						break;

					case "CreatedDateTime":
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "Done":
						// Done, GeneralError and ReportNotFound keep ReadAsBoolean's nullable
						// result, so a JSON null stays null, while IsDeleted collapses it to
						// false.
						container.Done = reader.ReadAsBoolean();
						break;

					case "ErrorCodeNumber":
						container.ErrorCodeNumber = reader.ReadAsInt32();
						break;

					case "ErrorMessage":
						container.ErrorMessage = reader.ReadAsString();
						break;

					case "GeneralError":
						container.GeneralError = reader.ReadAsBoolean();
						break;

					case "GUID":
						container.GUID = reader.ReadAsString();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "ReportNotFound":
						container.ReportNotFound = reader.ReadAsBoolean();
						break;

					case "StackTrace":
						container.StackTrace = reader.ReadAsString();
						break;

					case "Status":
						container.Status = reader.ReadAsString();
						break;

					case "TaskName":
						container.TaskName = reader.ReadAsString();
						break;



					default:
						if (name.StartsWith("UDF")) {
							container.UserDefinedValuesFromServer[name] = reader.ReadAsString();
						} else {
							reader.Skip();
						}
						break;
				}
			}
			return container;
#pragma warning restore 0219
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Executing);
		}

		/// <summary>
		/// CanWrite is false, so output for Executing comes from Json.NET's default serialization,
		/// not from WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}


}
