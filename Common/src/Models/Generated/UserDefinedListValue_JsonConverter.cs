/*
 * Builds a UserDefinedListValue from a JSON object by walking its tokens one property at a time.
 * The converter only reads, because CanWrite is false. ReadJson starts on the object's opening
 * brace and creates a fresh instance. It sends each property name to a case that either reads the
 * value with the matching JsonReader.ReadAs method or hands a nested object or list to the
 * supplied JsonSerializer. Names beginning with UDF are collected as strings in
 * UserDefinedValuesFromServer, and every other unknown property is skipped whole. The method
 * returns with the reader on the object's closing brace, where Json.NET expects a converter to
 * leave it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common.Extensions;

namespace Common.Models.Generated
{
    /// <summary>
    /// Has no fields, so all state lives in each call's locals and arguments.
    /// </summary>
    public class UserDefinedListValue_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Json.NET does not route writes here while CanWrite returns false; a direct call hands
        /// the value to the serializer as type UserDefinedListValue.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(UserDefinedListValue));
        }

        /// <summary>
        /// objectType and existingValue are not consulted, so each call builds a new object instead
        /// of filling an existing one. The reader must already sit on the token that begins the
        /// value.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any other starting token, such as a JSON null or an array, makes the method return
            // null without reading further.
            if (reader.TokenType != JsonToken.StartObject)
            {
                return null;
            }
            // Properties that are absent from the JSON keep whatever values the
            // UserDefinedListValue constructor gives them.
            var val = new UserDefinedListValue();
            // propertyName holds the current key for the default branch; it starts empty and is
            // assigned before any use.
            string propertyName = string.Empty;
            // Each pass reads the next token: a property name enters the loop, and anything else,
            // normally EndObject, ends it. Every case leaves the reader on the last token of its
            // value, so this Read lands on the following name.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // For a PropertyName token, the reader's Value is the name itself, which is stored
                // in both locals.
                string propertyText = propertyName = reader.Value.ToString();
            // Cases compare keys with the C# property names exactly and case-sensitively, so a
            // JSON key like codeNumber misses CodeNumber and falls to the default branch.
            switch (propertyText)
            {

                case nameof(UserDefinedListValue.CodeNumber):
                    // ReadAsString moves onto the value token and returns it as a string, or null
                    // for a JSON null.
                    val.CodeNumber = reader.ReadAsString();
                    // continue applies to the enclosing while loop, so control goes straight back
                    // to reading the next property name.
                    continue;

                case nameof(UserDefinedListValue.CreatedDateTime):
                    // A JSON null date becomes DateTime.MinValue through GetValueOrDefault instead
                    // of staying null.
                    val.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedListValue.CreatedUserId):
                    // A null user id becomes 0; for example, "CreatedUserId": null sets
                    // CreatedUserId to 0.
                    val.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedListValue.ExternalId):
                    val.ExternalId = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedListValue.ExternalNumber):
                    val.ExternalNumber = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedListValue.Id):
                    // Id follows the same rule: null reads as 0.
                    val.Id = reader.ReadAsInt32().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedListValue.IsDeleted):
                    // A null flag reads as false.
                    val.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                    continue;

                case nameof(UserDefinedListValue.LastIntegratedDateTime):
                    // Unlike CreatedDateTime, the nullable result is kept, so a JSON null leaves
                    // LastIntegratedDateTime null.
                    val.LastIntegratedDateTime = reader.ReadAsDateTime();
                    continue;

                case nameof(UserDefinedListValue.UserDefinedListId):
                    // A JSON null stays null here, meaning no linked list.
                    val.UserDefinedListId = reader.ReadAsInt32();
                    continue;

                case nameof(UserDefinedListValue.Value):
                    val.Value = reader.ReadAsString();
                    continue;

                case nameof(UserDefinedListValue.VistaCoNumber):
                    val.VistaCoNumber = reader.ReadAsByte();
                    continue;

                case nameof(UserDefinedListValue.UserDefinedList):
                    // Steps from the property name onto the value's first token, so the null test
                    // and the serializer both start on the value itself rather than on the name.
                    reader.Read();
                    // The null token is tested here rather than passed to the serializer. Either
                    // way the reader ends on the value's last token (the null or the closing
                    // brace), ready for the loop's next Read.
                    val.UserDefinedList = (reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<UserDefinedList>(reader));
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueAccessory):
                    reader.Read();
                    // Collections go to the serializer without a null check, so a JSON null here
                    // is left to the serializer's own handling; an array is read through to its
                    // closing bracket.
                    val.UserDefinedValueAccessory = serializer.Deserialize<List<UserDefinedValueAccessory>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueAction):
                    reader.Read();
                    val.UserDefinedValueAction = serializer.Deserialize<List<UserDefinedValueAction>>(reader);
                    continue;

                // Each remaining collection case repeats this read-then-deserialize shape, so
                // adding a new collection property means adding one more case like it with the
                // property's element type.
                case nameof(UserDefinedListValue.UserDefinedValueActivity):
                    reader.Read();
                    val.UserDefinedValueActivity = serializer.Deserialize<List<UserDefinedValueActivity>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueActualTime):
                    reader.Read();
                    val.UserDefinedValueActualTime = serializer.Deserialize<List<UserDefinedValueActualTime>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueAppointment):
                    reader.Read();
                    val.UserDefinedValueAppointment = serializer.Deserialize<List<UserDefinedValueAppointment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueCall):
                    reader.Read();
                    val.UserDefinedValueCall = serializer.Deserialize<List<UserDefinedValueCall>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueCallItem):
                    reader.Read();
                    val.UserDefinedValueCallItem = serializer.Deserialize<List<UserDefinedValueCallItem>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueCallLine):
                    reader.Read();
                    val.UserDefinedValueCallLine = serializer.Deserialize<List<UserDefinedValueCallLine>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueContract):
                    reader.Read();
                    val.UserDefinedValueContract = serializer.Deserialize<List<UserDefinedValueContract>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueContractVisit):
                    reader.Read();
                    val.UserDefinedValueContractVisit = serializer.Deserialize<List<UserDefinedValueContractVisit>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueContractVisitAppointment):
                    reader.Read();
                    val.UserDefinedValueContractVisitAppointment = serializer.Deserialize<List<UserDefinedValueContractVisitAppointment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueContractVisitLine):
                    reader.Read();
                    val.UserDefinedValueContractVisitLine = serializer.Deserialize<List<UserDefinedValueContractVisitLine>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueContractVisitSegment):
                    reader.Read();
                    val.UserDefinedValueContractVisitSegment = serializer.Deserialize<List<UserDefinedValueContractVisitSegment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueCustomer):
                    reader.Read();
                    val.UserDefinedValueCustomer = serializer.Deserialize<List<UserDefinedValueCustomer>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueCustomerContact):
                    reader.Read();
                    val.UserDefinedValueCustomerContact = serializer.Deserialize<List<UserDefinedValueCustomerContact>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueEmployee):
                    reader.Read();
                    val.UserDefinedValueEmployee = serializer.Deserialize<List<UserDefinedValueEmployee>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueEquipment):
                    reader.Read();
                    val.UserDefinedValueEquipment = serializer.Deserialize<List<UserDefinedValueEquipment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueEquipmentMeter):
                    reader.Read();
                    val.UserDefinedValueEquipmentMeter = serializer.Deserialize<List<UserDefinedValueEquipmentMeter>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueEquipmentMeterReading):
                    reader.Read();
                    val.UserDefinedValueEquipmentMeterReading = serializer.Deserialize<List<UserDefinedValueEquipmentMeterReading>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueInspection):
                    reader.Read();
                    val.UserDefinedValueInspection = serializer.Deserialize<List<UserDefinedValueInspection>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueInventory):
                    reader.Read();
                    val.UserDefinedValueInventory = serializer.Deserialize<List<UserDefinedValueInventory>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueInventoryWarehouse):
                    reader.Read();
                    val.UserDefinedValueInventoryWarehouse = serializer.Deserialize<List<UserDefinedValueInventoryWarehouse>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrder):
                    reader.Read();
                    val.UserDefinedValueOrder = serializer.Deserialize<List<UserDefinedValueOrder>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrderLine):
                    reader.Read();
                    val.UserDefinedValueOrderLine = serializer.Deserialize<List<UserDefinedValueOrderLine>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrderSegment):
                    reader.Read();
                    val.UserDefinedValueOrderSegment = serializer.Deserialize<List<UserDefinedValueOrderSegment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrderTemplate):
                    reader.Read();
                    val.UserDefinedValueOrderTemplate = serializer.Deserialize<List<UserDefinedValueOrderTemplate>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrderTemplateAppointment):
                    reader.Read();
                    val.UserDefinedValueOrderTemplateAppointment = serializer.Deserialize<List<UserDefinedValueOrderTemplateAppointment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrderTemplateLine):
                    reader.Read();
                    val.UserDefinedValueOrderTemplateLine = serializer.Deserialize<List<UserDefinedValueOrderTemplateLine>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueOrderTemplateSegment):
                    reader.Read();
                    val.UserDefinedValueOrderTemplateSegment = serializer.Deserialize<List<UserDefinedValueOrderTemplateSegment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValuePartCausingFailure):
                    reader.Read();
                    val.UserDefinedValuePartCausingFailure = serializer.Deserialize<List<UserDefinedValuePartCausingFailure>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueQuote):
                    reader.Read();
                    val.UserDefinedValueQuote = serializer.Deserialize<List<UserDefinedValueQuote>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueQuoteLine):
                    reader.Read();
                    val.UserDefinedValueQuoteLine = serializer.Deserialize<List<UserDefinedValueQuoteLine>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueQuoteSegment):
                    reader.Read();
                    val.UserDefinedValueQuoteSegment = serializer.Deserialize<List<UserDefinedValueQuoteSegment>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueServiceTech):
                    reader.Read();
                    val.UserDefinedValueServiceTech = serializer.Deserialize<List<UserDefinedValueServiceTech>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueShipTo):
                    reader.Read();
                    val.UserDefinedValueShipTo = serializer.Deserialize<List<UserDefinedValueShipTo>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueSite):
                    reader.Read();
                    val.UserDefinedValueSite = serializer.Deserialize<List<UserDefinedValueSite>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueSiteDetails):
                    reader.Read();
                    val.UserDefinedValueSiteDetails = serializer.Deserialize<List<UserDefinedValueSiteDetails>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueTask):
                    reader.Read();
                    val.UserDefinedValueTask = serializer.Deserialize<List<UserDefinedValueTask>>(reader);
                    continue;

                case nameof(UserDefinedListValue.UserDefinedValueWarehouse):
                    reader.Read();
                    val.UserDefinedValueWarehouse = serializer.Deserialize<List<UserDefinedValueWarehouse>>(reader);
                    continue;

                default:
                    // StartsWith here is case-sensitive, so a key like udf1 is skipped. UDF-named
                    // keys that match no case are kept rather than dropped.
                    if (propertyName.StartsWith("UDF"))
                    {
                        // The indexer overwrites on a repeated key, so the last occurrence wins.
                        // ReadAsString stores a scalar in string form; for example, "UDF3": 12
                        // stores "12".
                        val.UserDefinedValuesFromServer[propertyName] = reader.ReadAsString();
                    }
                    else
                    {
                        // Skip from a property name consumes that property's value, including any
                        // nested object or array, and leaves the reader on its last token so the
                        // loop stays aligned.
                        reader.Skip();
                    }
                    continue;
                }
            }
            // The reader now rests on the object's closing EndObject token, the position Json.NET
            // expects when a converter returns.
            return val;
        }

        public override bool CanConvert(Type objectType)
        {
            // Uses exact type equality, so subclasses of UserDefinedListValue are not claimed by
            // this converter.
            return objectType == typeof(UserDefinedListValue);
        }

        public override bool CanWrite
        {
            get
            {
                // Returning false makes Json.NET serialize the type itself instead of calling
                // WriteJson.
                return false;
            }
        }
    }
}
