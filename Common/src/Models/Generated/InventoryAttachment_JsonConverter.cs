/*
 * Reads one JSON object into an InventoryAttachment, which holds an attachment id and an inventory
 * id and may carry both records inline. Ids, the creation time and the deleted flag are read as
 * scalars, and the two related records go through the serializer. UDF-prefixed keys are kept as
 * strings, and any other key is skipped.
 */
using Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

using System.Runtime.CompilerServices;

namespace Common.Models.Generated
{
    public class InventoryAttachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(InventoryAttachment));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for any token other than StartObject.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var obj = new InventoryAttachment();

            var name = string.Empty;
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                var val = name = reader.Value.ToString();

                switch (val)
                {
                    case "AttachmentId":
                        // Here AttachmentId is read through GetValueOrDefault, so "AttachmentId":
                        // null reads as 0, unlike the nullable AttachmentId read in the
                        // InspectionResult converter.
                        obj.AttachmentId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "CreatedDateTime":
                        obj.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        break;
                    case "CreatedUserId":
                        obj.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "Id":
                        obj.Id = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "InventoryId":
                        obj.InventoryId = reader.ReadAsInt32().GetValueOrDefault();
                        break;
                    case "IsDeleted":
                        obj.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        break;
                    case "Attachment":
                        // Steps onto the value. A null is kept as null, and an object is read by
                        // the serializer, which ends on its closing token so the loop can
                        // continue.
                        reader.Read();
                        obj.Attachment = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Attachment>(reader);
                        break;
                    case "Inventory":
                        reader.Read();
                        obj.Inventory = (reader.TokenType == JsonToken.Null) ? null : serializer.Deserialize<Inventory>(reader);
                        break;
                    default:
                        if(val.StartsWith("UDF")) // User Defined Field
                        {
                            // The value is stored under the full property name; a second key with
                            // the same name replaces the first value.
                            obj.UserDefinedValuesFromServer[val] = reader.ReadAsString();
                        }
                        else // skip it
                        {
                            // Moves past the unknown value, however deeply nested.
                            reader.Skip();
                        }
                        break;
                }
            }

            return obj;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(InventoryAttachment);
        }

        public override bool CanWrite => false;
    }
}
