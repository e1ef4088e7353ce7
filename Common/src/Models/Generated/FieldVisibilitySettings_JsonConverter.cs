/*
 * Fills a FieldVisibilitySettings instance from a JSON object one property at a time and returns
 * it once the object ends. Most fields are scalar reads whose null handling depends on whether the
 * field is nullable. Only the owning Employee is a nested object, and the serializer deserializes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Common.Models.Generated
{
	public class FieldVisibilitySettings_JsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			serializer.Serialize(writer, value, typeof(FieldVisibilitySettings));
		}

		public override object? ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A null or non-object token gives null, and no instance is created.
			if(reader.TokenType != JsonToken.StartObject)
			{
				return null;
			}
#pragma warning disable 0219
			var container = new FieldVisibilitySettings();
			string name = string.Empty;

			while(reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				switch(name = reader.Value.ToString())
				{
					case "CreatedDateTime":
						container.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "CreatedUserId":
						container.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "DeletedDateTime":
						// DeletedDateTime keeps null, whereas LastUpdatedDateTime and
						// CreatedDateTime turn a JSON null into DateTime.MinValue.
						container.DeletedDateTime = reader.ReadAsDateTime();
						break;

					case "DesktopSortOrder":
						container.DesktopSortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "EditableOnDesktop":
						// EditableOnDesktop and Required stay nullable, but EditableOnMobile,
						// ShowOnDesktop and ShowOnMobile turn null into false, e.g.
						// "ShowOnMobile": null reads as false.
						container.EditableOnDesktop = reader.ReadAsBoolean();
						break;

					case "EditableOnMobile":
						container.EditableOnMobile = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "EntityType":
						container.EntityType = reader.ReadAsString();
						break;

					case "FieldName":
						container.FieldName = reader.ReadAsString();
						break;

					case "Id":
						container.Id = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "IsDeleted":
						container.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "LastUpdatedDateTime":
						container.LastUpdatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
						break;

					case "LastUpdatedUserId":
						container.LastUpdatedUserId = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "MobileSortOrder":
						container.MobileSortOrder = reader.ReadAsInt32().GetValueOrDefault();
						break;

					case "OwningEmployeeId":
						// OwningEmployeeId and RoleId keep null, whereas the sort orders and user
						// ids become 0.
						container.OwningEmployeeId = reader.ReadAsInt32();
						break;

					case "Platform":
						container.Platform = reader.ReadAsString();
						break;

					case "Required":
						container.Required = reader.ReadAsBoolean();
						break;

					case "RoleId":
						container.RoleId = reader.ReadAsInt32();
						break;

					case "ScreenName":
						container.ScreenName = reader.ReadAsString();
						break;

					case "SectionName":
						container.SectionName = reader.ReadAsString();
						break;

					case "ShowOnDesktop":
						container.ShowOnDesktop = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "ShowOnMobile":
						container.ShowOnMobile = reader.ReadAsBoolean().GetValueOrDefault();
						break;

					case "SubType":
						container.SubType = reader.ReadAsString();
						break;

					case "Employee":
						reader.Read();
						// After Read moves onto the value, a null token sets Employee to null.
						// Otherwise the serializer reads the whole nested object and leaves the
						// reader on its EndObject, so the loop's next Read finds the following
						// name.
						container.Employee =  reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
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
			return objectType == typeof(FieldVisibilitySettings);
		}

		/// <summary>
		/// With CanWrite false, Json.NET writes this type without calling WriteJson.
		/// </summary>
		public override bool CanWrite => false;
	}


}
