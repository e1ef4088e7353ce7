/*
 * Reads a Warranty from a JSON object, mapping description, notes, number, audit fields and the
 * labor and parts periods. ReadJson starts on the object's StartObject. Each loop pass reads a
 * property name and then its value, and the method returns once a token other than a property name
 * appears. Unrecognized names go into the user-defined values or are skipped.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class Warranty_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(Warranty));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      Warranty targetObject = new Warranty();
      string propName = string.Empty;

      // Example: {"Id":5,"Notes":null,"Extra":[1,2]} gives Id 5 and Notes null, skips the Extra
      // array, then stops at EndObject.
      while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
      {
        propName = reader.Value?.ToString();

        switch (propName)
        {
          case "CreatedDateTime":
            targetObject.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
            break;
          case "CreatedUserId":
            targetObject.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "Description":
            targetObject.Description = (string)reader.ReadAsString();
            break;
          case "Id":
            targetObject.Id = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "IsDeleted":
            targetObject.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
            break;
          case "LaborPeriod":
            // LaborPeriod and PartsPeriod become 0 when the JSON holds null or they are set to
            // zero, so the two cases cannot be told apart after reading.
            targetObject.LaborPeriod = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "Notes":
            targetObject.Notes = (string)reader.ReadAsString();
            break;
          case "PartsPeriod":
            targetObject.PartsPeriod = reader.ReadAsInt32().GetValueOrDefault();
            break;
          case "WarrantyNumber":
            targetObject.WarrantyNumber = (string)reader.ReadAsString();
            break;
          default:
            if (propName.StartsWith("UDF"))
            {
              targetObject.UserDefinedValuesFromServer[propName] = (string)reader.ReadAsString();
            }
            else
            {
              // Skip consumes the value after the name, so the next Read in the loop header lands
              // on the following property name.
              reader.Skip();
            }
            break;
        }
      }

      return targetObject;
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(Warranty);

    public override bool CanWrite => false;

  }
}
