/*
 * Turns a JSON object into an Attachment, reading file details, ids and audit fields directly from
 * the reader and delegating every nested value to the serializer. One nested value, DocumentType,
 * is a single object. The rest are lists of related types such as AppointmentAttachment,
 * OrderAttachment and Signature. Unknown names starting with "UDF" are kept as strings, and other
 * unknown names are skipped with their values. CanConvert matches only the exact Attachment type,
 * and CanWrite returning false leaves writing to the default serializer.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Common.Models;
using Common.Extensions;

namespace  Common.Models.Generated
{
    public class Attachment_JsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Attachment));
        }


        /// <summary>
        /// Builds a new Attachment for each JSON object, ignoring existingValue. The reader must
        /// begin on StartObject, and each case reads one complete value, so the loop stays on
        /// property names until EndObject.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Check if current token is an Object
            if (reader.TokenType == JsonToken.StartObject)
            {
                Attachment attachment = new Attachment();

                string curPropertyName = string.Empty;

                while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
                {
                    string property = curPropertyName = reader.Value.ToString();

                    switch (property)
                    {
                        case "CreatedDateTime":
                            // CreatedDateTime is non-nullable, so a JSON null becomes
                            // DateTime.MinValue.
                            attachment.CreatedDateTime = (reader.ReadAsDateTime() ?? default(DateTime));
                            break;

                        case "CreatedUserId":
                            attachment.CreatedUserId = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "Description":
                            attachment.Description = reader.ReadAsString();
                            break;

                        case "DocumentTypeId":
                            // DocumentTypeId is nullable and assigned as read, so null stays null
                            // rather than becoming 0.
                            attachment.DocumentTypeId = reader.ReadAsInt32();
                            break;

                        case "ExternalId":
                            // ExternalId and ExternalNumber are strings, and JSON numbers are kept
                            // as their text, for example 7 as "7".
                            attachment.ExternalId = reader.ReadAsString();
                            break;

                        case "ExternalNumber":
                            attachment.ExternalNumber = reader.ReadAsString();
                            break;

                        case "FileName":
                            // FileName, FilePath and S3FilePath are plain strings, so a JSON null
                            // leaves them null.
                            attachment.FileName = reader.ReadAsString();
                            break;

                        case "FilePath":
                            attachment.FilePath = reader.ReadAsString();
                            break;

                        case "FileSize":
                            // FileSize is a nullable int, so a null size stays null. ReadAsInt32
                            // rejects a number above int.MaxValue (2147483647) with an exception
                            // instead of reading it.
                            attachment.FileSize = reader.ReadAsInt32();
                            break;

                        case "Id":
                            attachment.Id = (reader.ReadAsInt32() ?? default(int));
                            break;

                        case "IsDeleted":
                            attachment.IsDeleted = (reader.ReadAsBoolean() ?? default(bool));
                            break;

                        case "LastIntegratedDateTime":
                            // Nullable date, so null stays null, unlike CreatedDateTime.
                            attachment.LastIntegratedDateTime = reader.ReadAsDateTime();
                            break;

                        case "S3FilePath":
                            attachment.S3FilePath = reader.ReadAsString();
                            break;

                        case "VistaSMCo":
                            attachment.VistaSMCo = reader.ReadAsByte();
                            break;

                        case "DocumentType":
                            // Advances onto the value so a JSON null is caught before a
                            // DocumentType object is deserialized.
                            reader.Read();

                            attachment.DocumentType = (reader.TokenType == JsonToken.Null ? (DocumentType) null : serializer.Deserialize<DocumentType>(reader));
                            break;

                        case "AppointmentAttachment":
                            // From here on each case reads an array. The Read puts the reader on
                            // StartArray or Null, and Deserialize returns a null list for null and
                            // an empty list for [].
                            reader.Read();

                            // Elements are read by the serializer's own rules for each element
                            // type, including any converter it holds for that type.
                            attachment.AppointmentAttachment = serializer.Deserialize<List<AppointmentAttachment>>(reader);
                            break;

                        case "CallAttachment":
                            reader.Read();

                            attachment.CallAttachment = serializer.Deserialize<List<CallAttachment>>(reader);
                            break;

                        case "CallItemAttachment":
                            reader.Read();

                            attachment.CallItemAttachment = serializer.Deserialize<List<CallItemAttachment>>(reader);
                            break;

                        case "ContractAttachment":
                            reader.Read();

                            attachment.ContractAttachment = serializer.Deserialize<List<ContractAttachment>>(reader);
                            break;

                        case "CustomerAttachment":
                            reader.Read();

                            attachment.CustomerAttachment = serializer.Deserialize<List<CustomerAttachment>>(reader);
                            break;

                        case "CustomerContactAttachment":
                            reader.Read();

                            attachment.CustomerContactAttachment = serializer.Deserialize<List<CustomerContactAttachment>>(reader);
                            break;

                        case "EquipmentAttachment":
                            reader.Read();

                            attachment.EquipmentAttachment = serializer.Deserialize<List<EquipmentAttachment>>(reader);
                            break;

                        case "InspectionQuestionResult":
                            reader.Read();

                            attachment.InspectionQuestionResult = serializer.Deserialize<List<InspectionQuestionResult>>(reader);
                            break;

                        case "InspectionResult":
                            reader.Read();

                            attachment.InspectionResult = serializer.Deserialize<List<InspectionResult>>(reader);
                            break;

                        case "OrderAttachment":
                            reader.Read();

                            attachment.OrderAttachment = serializer.Deserialize<List<OrderAttachment>>(reader);
                            break;

                        case "OrderLineAttachment":
                            reader.Read();

                            attachment.OrderLineAttachment = serializer.Deserialize<List<OrderLineAttachment>>(reader);
                            break;

                        case "OrderSegmentAttachment":
                            reader.Read();

                            attachment.OrderSegmentAttachment = serializer.Deserialize<List<OrderSegmentAttachment>>(reader);
                            break;

                        case "OrderTemplateNote":
                            reader.Read();

                            attachment.OrderTemplateNote = serializer.Deserialize<List<OrderTemplateNote>>(reader);
                            break;

                        case "PurchaseOrderAttachment":
                            reader.Read();

                            attachment.PurchaseOrderAttachment = serializer.Deserialize<List<PurchaseOrderAttachment>>(reader);
                            break;

                        case "QuoteAttachment":
                            reader.Read();

                            attachment.QuoteAttachment = serializer.Deserialize<List<QuoteAttachment>>(reader);
                            break;

                        case "QuoteLineAttachment":
                            reader.Read();

                            attachment.QuoteLineAttachment = serializer.Deserialize<List<QuoteLineAttachment>>(reader);
                            break;

                        case "QuoteSegmentAttachment":
                            reader.Read();

                            attachment.QuoteSegmentAttachment = serializer.Deserialize<List<QuoteSegmentAttachment>>(reader);
                            break;

                        case "ServiceTech":
                            reader.Read();

                            // ServiceTech, Settings, Signature and Warehouse are lists on
                            // Attachment, so their JSON values must be arrays even though other
                            // converters read ServiceTech and Warehouse as single objects.
                            attachment.ServiceTech = serializer.Deserialize<List<ServiceTech>>(reader);
                            break;

                        case "Settings":
                            reader.Read();

                            attachment.Settings = serializer.Deserialize<List<Settings>>(reader);
                            break;

                        case "Signature":
                            reader.Read();

                            attachment.Signature = serializer.Deserialize<List<Signature>>(reader);
                            break;

                        case "SiteAttachment":
                            reader.Read();

                            attachment.SiteAttachment = serializer.Deserialize<List<SiteAttachment>>(reader);
                            break;

                        case "SiteDetails":
                            reader.Read();

                            attachment.SiteDetails = serializer.Deserialize<List<SiteDetails>>(reader);
                            break;

                        case "Warehouse":
                            reader.Read();

                            // Last list case: a lone JSON object here would fail to deserialize
                            // into List<Warehouse>.
                            attachment.Warehouse = serializer.Deserialize<List<Warehouse>>(reader);
                            break;

                        default:
                            if(curPropertyName.StartsWith("UDF"))
                            {
                                // The case-sensitive "UDF" prefix decides which names are kept.
                                // The full name is the key, and ReadAsString yields numbers as
                                // text, for example 5 as "5".
                                attachment.UserDefinedValuesFromServer[curPropertyName] = reader.ReadAsString();
                            }
                            else
                            {
                                // Skip reads past the unknown property's whole value, nested
                                // content included, keeping the loop on property names.
                                reader.Skip();
                            }
                            break;
                    }
                }
                return attachment;
            }
            // A JSON null or any non-object start token returns null without moving the reader.
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            //In this case this JsonConverter will only be applicable for type Attachment(not inherited types)
            return (objectType == typeof(Attachment));
        }

        public override bool CanWrite
        {
            get
            {
                //No special write logic, so return false to use the default Json serializer
                return false;
            }
        }
    }
}
