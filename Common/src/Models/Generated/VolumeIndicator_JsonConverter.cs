/*
 * Reads a VolumeIndicator, including its list of Inventory children, from a JSON object by
 * matching each property name to a field. Plain fields are read with typed reader calls. The
 * Inventory array is handed back to the serializer, which applies whatever converters it holds for
 * Inventory. Unmatched names that begin with "UDF" are kept as strings, and all others are skipped
 * with their values.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class VolumeIndicator_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(VolumeIndicator));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      VolumeIndicator targetObject = new VolumeIndicator();
      string propName = string.Empty;

      // A property that appears twice is assigned twice, so the later value wins.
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
          case "Inventory":
            // The extra Read moves off the property name onto the array's first token, which is
            // where Deserialize has to start. No null check is made here, so a JSON null goes
            // straight to the serializer.
            reader.Read();
            targetObject.Inventory = serializer.Deserialize<List<Inventory>>(reader);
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

      // On return the reader sits on the EndObject that ended the loop.
      return targetObject;
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(VolumeIndicator);

    /// <summary>
    /// Because CanWrite is false, the serializer does not call WriteJson and serializes
    /// VolumeIndicator by its normal rules.
    /// </summary>
    public override bool CanWrite => false;

  }
}
