/*
 * Reads a WidgetType and the Widget list it holds from a JSON object. Each property name selects
 * how its value is read. The Widget array goes back through the serializer, which uses the Widget
 * converter for each element when that converter is registered. Unknown names are kept as UDF
 * values or skipped, and this class does not do any writing.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class WidgetType_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(WidgetType));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      WidgetType targetObject = new WidgetType();
      string propName = string.Empty;

      // The loop ends on the first non-name token. A stray value there would end reading early,
      // leaving later properties unread.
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
          case "Widget":
            // Read moves from the property name onto the array's StartArray, so the serializer
            // reads the whole list and stops on its EndArray, ready for the next loop Read.
            reader.Read();
            targetObject.Widget = serializer.Deserialize<List<Widget>>(reader);
            break;
          default:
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

      // The returned object holds the Widget list exactly as the serializer built it, or null if
      // the JSON value was null.
      return targetObject;
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(WidgetType);

    public override bool CanWrite => false;

  }
}
