/*
 * Builds an EquipmentAttachment from a JSON object by hand rather than through Json.NET's default
 * contract reading. ReadJson walks the property names and parses scalars straight off the reader.
 * It passes the nested Attachment and Equipment objects back to the serializer, stores
 * "UDF"-prefixed properties in the item's user-defined values and skips the rest. Writing is left
 * to the serializer because CanWrite is false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    public class EquipmentAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(EquipmentAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any other token, a JSON null included, yields null. existingValue is ignored, so a
            // new object is built on every call that gets past this check.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }

            EquipmentAttachment item = new EquipmentAttachment();
            string propertyName = string.Empty;

            // The loop stops on the object's closing brace, which leaves the reader there, as
            // Json.NET expects when a converter returns.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                propertyName = reader.Value.ToString();

                switch (reader.Value.ToString())
                {
                    case "AttachmentId":
                        // GetValueOrDefault turns a JSON null into 0: "AttachmentId": null gives
                        // 0, and "AttachmentId": 7 gives 7.
                        item.AttachmentId = reader.ReadAsInt32().GetValueOrDefault();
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
                    case "Id":
                        item.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        item.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Attachment":
                        // This Read moves onto the value token, so the null check can inspect it
                        // and Deserialize can consume the whole nested object.
                        reader.Read();
                        item.Attachment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Attachment>(reader);
                        break;
                    case "Equipment":
                        reader.Read();
                        item.Equipment = reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Equipment>(reader);
                        break;
                    default:
                        // A name such as "UDF1" is kept with its value read as a string. Any other
                        // unknown name has its whole value skipped, nested objects included.
                        if (propertyName.StartsWith("UDF"))
                        {
                            item.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                        }
                        else
                        {
                            reader.Skip();
                        }
                        break;
                }
            }

            return item;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(EquipmentAttachment);
        }

        /// <summary>
        /// Returning false means Json.NET does not call WriteJson and serializes
        /// EquipmentAttachment with its default contract instead.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }
}
