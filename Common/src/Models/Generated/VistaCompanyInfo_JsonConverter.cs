/*
 * Builds a VistaCompanyInfo from a JSON object one property at a time. Only the listed names map
 * to fields; any other name is either kept as a user-defined value or skipped. ReadJson loops over
 * the object's property names and reads each value with a typed reader call that matches the
 * target field. The reader ends on the object's closing token, where the serializer expects it.
 * Writing is left to the serializer's default handling because CanWrite is false.
 */
using Newtonsoft.Json;
using Common.Extensions;
using System;
using System.Collections.Generic;

namespace Common.Models.Generated
{
  public class VistaCompanyInfo_JsonConverter : JsonConverter
  {
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      serializer.Serialize(writer, value, typeof(VistaCompanyInfo));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // A JSON null or any non-object token yields null without reading further, so the serializer
      // carries on from that same token.
      if (reader.TokenType != JsonToken.StartObject)
      {
        return null;
      }

      // Properties absent from the JSON keep whatever the parameterless constructor gives them.
      VistaCompanyInfo targetObject = new VistaCompanyInfo();
      string propName = string.Empty;

      // Each pass reads one property name. The loop stops at the first token that is not a name,
      // normally the object's EndObject, and leaves the reader there.
      while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
      {
        propName = reader.Value?.ToString();

        switch (propName)
        {
          case "CreatedDateTime":
            // ReadAsDateTime returns null for a JSON null, and GetValueOrDefault turns that into
            // DateTime.MinValue. The int and bool fields below map null to 0 and false the same
            // way.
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
          case "Notes":
            targetObject.Notes = (string)reader.ReadAsString();
            break;
          case "VistaARCo":
            targetObject.VistaARCo = reader.ReadAsByte();
            break;
          case "VistaEMCo":
            targetObject.VistaEMCo = reader.ReadAsByte();
            break;
          case "VistaEMGroup":
            targetObject.VistaEMGroup = reader.ReadAsByte();
            break;
          case "VistaGLCo":
            targetObject.VistaGLCo = reader.ReadAsByte();
            break;
          case "VistaINCo":
            targetObject.VistaINCo = reader.ReadAsByte();
            break;
          case "VistaJCCo":
            targetObject.VistaJCCo = reader.ReadAsByte();
            break;
          case "VistaMatlGroup":
            targetObject.VistaMatlGroup = reader.ReadAsByte();
            break;
          case "VistaPhaseGroup":
            targetObject.VistaPhaseGroup = reader.ReadAsByte();
            break;
          case "VistaPRCo":
            targetObject.VistaPRCo = reader.ReadAsByte();
            break;
          case "VistaSMCo":
            // Unlike the other byte fields, VistaSMCo passes the read result through
            // GetValueOrDefault, so a null becomes zero here. The rest store the result unchanged.
            targetObject.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
            break;
          case "VistaVendorGroup":
            targetObject.VistaVendorGroup = reader.ReadAsByte();
            break;
          default:
            // Example: "UDF7":"abc" is stored under the key "UDF7", while an unknown "Foo":{...}
            // is skipped whole, nested contents included.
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

    public override bool CanConvert(Type objectType) => objectType == typeof(VistaCompanyInfo);

    public override bool CanWrite => false;

  }
}
