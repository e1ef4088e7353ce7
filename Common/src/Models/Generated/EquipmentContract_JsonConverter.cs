/*
 * Reads an EquipmentContract from JSON by switching on each property name. The flags, ids and
 * creation data are parsed in place, with nulls collapsed to false, 0 or the default date.
 * Contract and Equipment are handed to the serializer as nested objects, or set to null. Names
 * starting with "UDF" are kept as strings in the user-defined values, and all other names are
 * skipped.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class EquipmentContract_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EquipmentContract));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A non-object token, such as null or an array, returns null straight away.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            EquipmentContract item = new EquipmentContract();
            // Holds the current name so the default branch can test its prefix and use it as the
            // dictionary key.
            string propertyName = string.Empty;

            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();

                switch (reader.Value.ToString())
                {
                    case "Active":
                        // "Active": null becomes false through GetValueOrDefault, and so does a
                        // JSON null for Exempt, IsDeleted or Renew.
                        item.Active = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "ContractId":
                        item.ContractId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CreatedDateTime":
                        item.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        item.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "EquipmentId":
                        item.EquipmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Exempt":
                        item.Exempt = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Renew":
                        item.Renew = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Contract":
                        // Read moves from the property name to its value. A JSON null sets
                        // Contract to null; anything else is deserialized whole, leaving the
                        // reader on the nested object's end token for the loop's next Read.
                        reader.Read();
                        item.Contract = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Contract>(reader);
                        break;
                    case "Equipment":
                        reader.Read();
                        item.Equipment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Equipment>(reader);
                        break;
                    default:
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            // Skip reads past the whole value of an unknown property, so an
                            // unrecognised nested object cannot end the loop early.
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(EquipmentContract);
        }

        public override bool CanWrite
        {
            get
            {
                // With CanWrite false, Json.NET writes EquipmentContract without this converter
                // and does not call WriteJson.
                return false;
            }
        }
    }
}
