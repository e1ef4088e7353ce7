/*
 * Reads a Widget from JSON: its group and type ids, its options text and the single WidgetType it
 * refers to. Scalar fields come from typed reader calls. The WidgetType object is passed back to
 * the serializer, so when both converters are registered, a WidgetType's Widget list and each
 * Widget's WidgetType are read by these two converters in turn. The loop ends on the Widget's
 * EndObject.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class Widget_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(Widget));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      Widget targetObject = new Widget();
      string propName = string.Empty;

      while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
      {
        // reader.Value on a PropertyName token holds the name, so propName is set on every pass
        // before the switch uses it.
        propName = reader.Value?.ToString();

        switch (propName)
        {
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
          case "Options":
            targetObject.Options = (string)reader.ReadAsString();
            break;
          case "SortOrder":
            targetObject.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "WidgetGroupId":
            // WidgetGroupId and WidgetTypeId become 0 on null, so they hold 0 rather than null
            // when no group or type is given.
            targetObject.WidgetGroupId = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "WidgetName":
            targetObject.WidgetName = (string)reader.ReadAsString();
            break;
          case "WidgetTypeId":
            targetObject.WidgetTypeId = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "WidgetType":
            // Read moves onto the value token. A Null gives a null WidgetType without calling the
            // serializer. WidgetTypeId is read separately and is not cross-checked against this
            // object.
            reader.Read();
            targetObject.WidgetType = reader.TokenType == JsonToken.Null ? (WidgetType)null : serializer.Deserialize<WidgetType>(reader);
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

      return targetObject;
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(Widget);

    /// <summary>
    /// With CanWrite false, Widget is written by the serializer's normal rules and not by
    /// WriteJson.
    /// </summary>
    public override bool CanWrite => false;

  }
}
