/*
 * Turns a JSON object into a WarrantyType whose fields are all scalars: code, comments, audit
 * columns, sort order and value. ReadJson visits each property name in turn, reads the following
 * value with a typed call, and stops at the closing token. Extra "UDF" names are kept as strings,
 * and any other unknown name is skipped together with its value.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class WarrantyType_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(WarrantyType));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      WarrantyType targetObject = new WarrantyType();
      string propName = string.Empty;

      while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
      {
        propName = reader.Value?.ToString();

        switch (propName)
        {
          case "CodeNumber":
            targetObject.CodeNumber = (string)reader.ReadAsString();
            break;
          case "Comments":
            targetObject.Comments = (string)reader.ReadAsString();
            break;
          case "CreatedDateTime":
            // When the JSON holds null, CreatedDateTime becomes DateTime.MinValue, and Id,
            // CreatedUserId and SortOrder become 0, because GetValueOrDefault replaces the null.
            targetObject.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
            break;
          case "CreatedUserId":
            targetObject.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "Id":
            targetObject.Id = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "IsDeleted":
            targetObject.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
            break;
          case "SortOrder":
            targetObject.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "Value":
            targetObject.Value = (string)reader.ReadAsString();
            break;
          default:
            // StartsWith here is case-sensitive, so "udf2" is skipped rather than stored. A
            // matching "UDF2" is stored under its full name.
            if (propName.StartsWith("UDF"))
            {
              targetObject.UserDefinedValuesFromServer[propName] = (string)reader.ReadAsString();
            }
            else
            {
              reader.Skip();
            }
            break;
        }
      }

      return targetObject;
    }

    /// <summary>
    /// Only the exact WarrantyType type matches; a type derived from it is not handled by this
    /// converter.
    /// </summary>
    public override bool CanConvert(Type objectType) => objectType == typeof(WarrantyType);

    public override bool CanWrite => false;

  }
}
