/*
 * Turns JSON objects into ResourceCategory, RevenueCode, Right, Role, RoleRight, SegmentCallType,
 * SerialNumber, ServiceCenter, ServiceCenterDivision and ServiceLevelAgreement instances through
 * Json.NET converters, one per model, all built on the same reading pattern. Each ReadJson starts
 * on the object's opening brace and walks its properties one at a time. It reads known scalars
 * with the reader's typed ReadAs methods and hands nested objects and lists back to the calling
 * serializer. It stores any property whose name starts with "UDF" as a string in
 * UserDefinedValuesFromServer and skips every other unknown property. Every converter reports
 * CanWrite as false, so Json.NET uses them only when reading.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Common.Extensions;
using Models = Common.Models;

namespace Common.Models.Generated
{
    /// <summary>
    /// Reads a ResourceCategory field by field instead of relying on reflection. For example,
    /// {"Id":7,"IsDeleted":null,"UDF1":"x","Extra":{"a":1}} yields Id 7, IsDeleted false,
    /// UserDefinedValuesFromServer["UDF1"] = "x", and the whole Extra object is passed over.
    /// </summary>
    public class ResourceCategory_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Because CanWrite is false, Json.NET never calls this while serializing. Only a direct
        /// call reaches it, and that call hands the value back to the serializer as a
        /// ResourceCategory.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ResourceCategory));
        }

        /// <summary>
        /// Ignores existingValue and objectType and always builds a new instance. On return the
        /// reader sits on the object's closing brace, which is the position Json.NET expects a
        /// converter to leave it in.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null, or any token that does not open an object, gives null without moving
            // the reader.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            // Properties missing from the JSON keep whatever values the new instance starts with.
            var v = new ResourceCategory();
            var currentPropertyName = string.Empty;
            // Each pass moves to the next token. The loop ends when that token is not a property
            // name, normally the object's EndObject. This works only because every case below
            // leaves the reader on the last token of the value it consumed.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                // Kept separately so the default branch can use the name after the ReadAs call has
                // moved the reader onto the value.
                currentPropertyName = ((String)reader.Value).ToString();
                // String switch matching is ordinal and case-sensitive, so "codeNumber" or "ID"
                // falls to the default branch and is skipped rather than assigned. A property that
                // appears twice is assigned twice, and the later value wins.
                switch (((String)reader.Value).ToString())
                {
                    case "CodeNumber":
                        // ReadAsString moves onto the value and returns it as text. A JSON null
                        // gives a null string.
                        v.CodeNumber = reader.ReadAsString();
                        continue;
                    case "Comments":
                        v.Comments = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        // A JSON null or a missing date becomes DateTime.MinValue through
                        // GetValueOrDefault, so a stored minimum date cannot be told apart from an
                        // absent one.
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        // ReadAsInt32 yields a nullable int. GetValueOrDefault maps a JSON null to
                        // 0.
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        // A JSON null becomes false here, not null.
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "SortOrder":
                        v.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Value":
                        v.Value = reader.ReadAsString();
                        continue;
                    case "VistaEMCo":
                        // Read as a single byte. A JSON null maps to 0.
                        v.VistaEMCo = reader.ReadAsByte().GetValueOrDefault();
                        continue;
                    case "EMRR":
                        // The extra Read moves from the property name onto the array's StartArray,
                        // or onto a Null token, in which case the serializer returns a null list.
                        // Deserialize consumes the array through its EndArray, so the loop's next
                        // Read lands on the following property.
                        reader.Read(); v.EMRR = serializer.Deserialize<List<EMRR>>(reader);
                        continue;
                    case "Resource":
                        // Each element is deserialized through the same serializer, so any
                        // converter that serializer has for Resource applies to the items.
                        reader.Read(); v.Resource = serializer.Deserialize<List<Resource>>(reader);
                        continue;
                    default:
                        // Unknown names starting with "UDF" are read as strings and stored under
                        // their full name, and a repeated key overwrites the earlier entry. Every
                        // other unknown property goes to Skip, which, when the reader is on a
                        // property name, passes over the entire value, including nested objects
                        // and arrays.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        // Leaving the switch by break has the same effect as the continue
                        // statements above: control returns to the loop's Read.
                        break;
                }
            }
            // The result is always a ResourceCategory once an opening brace was seen, even for an
            // empty object {}.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type comparison, so a type derived from ResourceCategory is not handled by
            // this converter.
            return objectType == typeof(ResourceCategory);
        }

        /// <summary>
        /// Disables the converter for writing, so serialization of ResourceCategory falls back to
        /// the serializer's ordinary handling.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Follows the same reading pattern for RevenueCode. It adds a Basis string, uses VistaEMGroup
    /// in place of VistaEMCo, and carries three child collections: EMRR, OrderLine and Resource.
    /// </summary>
    public class RevenueCode_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Never used by Json.NET because CanWrite is false. A direct call serializes the value as
        /// a RevenueCode.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(RevenueCode));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for a JSON null or any non-object token, leaving the reader where it
            // was.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            // Always a fresh RevenueCode. existingValue is never populated.
            var v = new RevenueCode();
            var currentPropertyName = string.Empty;
            // Stops on the closing brace. A property whose value is left partly unread would leave
            // the reader mid-value and break this condition.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Case-sensitive match on the property name just read.
                switch (((String)reader.Value).ToString())
                {
                    case "Basis":
                        // Basis is stored as raw text with no checking against any set of values.
                        v.Basis = reader.ReadAsString();
                        continue;
                    case "CodeNumber":
                        v.CodeNumber = reader.ReadAsString();
                        continue;
                    case "Comments":
                        v.Comments = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        // Missing or null dates end up as DateTime.MinValue.
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        // JSON null becomes false.
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "SortOrder":
                        v.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Value":
                        v.Value = reader.ReadAsString();
                        continue;
                    case "VistaEMGroup":
                        // VistaEMGroup is a byte. A JSON null becomes 0.
                        v.VistaEMGroup = reader.ReadAsByte().GetValueOrDefault();
                        continue;
                    case "EMRR":
                        // Reads through the array. A JSON null produces a null list rather than an
                        // empty one.
                        reader.Read(); v.EMRR = serializer.Deserialize<List<EMRR>>(reader);
                        continue;
                    case "OrderLine":
                        // Step onto the array first; the serializer then reads to its EndArray
                        // before the loop continues.
                        reader.Read(); v.OrderLine = serializer.Deserialize<List<OrderLine>>(reader);
                        continue;
                    case "Resource":
                        // Same array handling as the two collections above.
                        reader.Read(); v.Resource = serializer.Deserialize<List<Resource>>(reader);
                        continue;
                    default:
                        // A property named, for example, "UDFRate" with value 12 is stored as the
                        // string "12"; a non-UDF unknown like "Notes" is skipped along with its
                        // whole value.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // An empty JSON object still yields a RevenueCode with no fields assigned.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact RevenueCode type qualifies.
            return objectType == typeof(RevenueCode);
        }

        /// <summary>
        /// Makes the converter read-only.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a Right, mostly flags and text, plus a RoleRight collection. One flag, IsMobileRight,
    /// keeps its nullable form.
    /// </summary>
    public class Right_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Skipped by Json.NET during serialization because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Right));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Anything other than an opening brace, such as a JSON null, gives null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new Right();
            var currentPropertyName = string.Empty;
            // Loops over property names until the closing brace is reached.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Names must match exactly, including case.
                switch (((String)reader.Value).ToString())
                {
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Description":
                        v.Description = reader.ReadAsString();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Integration":
                        // Integration is kept as free text.
                        v.Integration = reader.ReadAsString();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "IsMobileRight":
                        // Unlike the other booleans here, the nullable result is stored as is, so
                        // a JSON null leaves IsMobileRight null rather than false.
                        v.IsMobileRight = reader.ReadAsBoolean();
                        continue;
                    case "PELRAVELUse":
                        // Null collapses to false through GetValueOrDefault.
                        v.PELRAVELUse = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "RightName":
                        v.RightName = reader.ReadAsString();
                        continue;
                    case "SystemEnabled":
                        // A JSON null becomes false.
                        v.SystemEnabled = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "RoleRight":
                        // Moves onto the array and lets the serializer read the full RoleRight
                        // list. A JSON null gives a null list.
                        reader.Read(); v.RoleRight = serializer.Deserialize<List<RoleRight>>(reader);
                        continue;
                    default:
                        // UDF-prefixed names are captured as strings; other unknown names are
                        // skipped with their whole value.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the populated Right once the closing brace ends the loop.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact match on Right only.
            return objectType == typeof(Right);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a Role, including a single Company object and two child collections, CompanyUserRole
    /// and RoleRight.
    /// </summary>
    public class Role_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Not called by Json.NET for writing because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(Role));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null or any non-object token gives null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new Role();
            var currentPropertyName = string.Empty;
            // Walks properties until the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Case-sensitive dispatch on the property name.
                switch (((String)reader.Value).ToString())
                {
                    case "CompanyId":
                        // A missing CompanyId stays at its initial value, and a JSON null sets it
                        // to 0.
                        v.CompanyId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Description":
                        v.Description = reader.ReadAsString();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsDefault":
                        // JSON null becomes false.
                        v.IsDefault = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "PELRAVELUse":
                        v.PELRAVELUse = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "RoleName":
                        v.RoleName = reader.ReadAsString();
                        continue;
                    case "SystemEnabled":
                        v.SystemEnabled = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "Company":
                        // Moves from the property name onto the value. For a JSON null the ternary
                        // assigns null directly and leaves the reader on that Null token, so the
                        // loop's next Read advances correctly. Otherwise the serializer reads the
                        // whole Company object and ends on its closing brace.
                        reader.Read();
                        v.Company =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Company>(reader);
                        continue;
                    case "CompanyUserRole":
                        // Array read through the serializer. A null token yields a null list.
                        reader.Read(); v.CompanyUserRole = serializer.Deserialize<List<CompanyUserRole>>(reader);
                        continue;
                    case "RoleRight":
                        // Same array handling. Each RoleRight element goes through the
                        // serializer's own handling for that type.
                        reader.Read(); v.RoleRight = serializer.Deserialize<List<RoleRight>>(reader);
                        continue;
                    default:
                        // UDF-prefixed properties go into the dictionary as strings; all others
                        // are skipped.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the Role once the closing brace ends the loop.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact Role type matches.
            return objectType == typeof(Role);
        }

        /// <summary>
        /// Makes the converter read-only.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a RoleRight: three foreign-key integers and the matching Company, Right and Role
    /// objects. A Right read here carries its own RoleRight list, so nesting depth follows whatever
    /// the JSON contains.
    /// </summary>
    public class RoleRight_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Unused by Json.NET for writing because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(RoleRight));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for a JSON null or any non-object token.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new RoleRight();
            var currentPropertyName = string.Empty;
            // Reads property names until the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Exact, case-sensitive name matching.
                switch (((String)reader.Value).ToString())
                {
                    case "CompanyId":
                        v.CompanyId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "RightId":
                        // A JSON null RightId becomes 0, not null.
                        v.RightId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "RoleId":
                        // A JSON null RoleId becomes 0 as well.
                        v.RoleId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Company":
                        // The null check short-circuits a JSON null without calling the
                        // serializer, leaving the reader on the Null token for the next loop step.
                        reader.Read();
                        v.Company =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Company>(reader);
                        continue;
                    case "Right":
                        reader.Read();
                        // If the serializer has Right_JsonConverter registered, that converter
                        // reads this nested object; otherwise the serializer's default handling
                        // applies.
                        v.Right =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Right>(reader);
                        continue;
                    case "Role":
                        reader.Read();
                        // Same pattern for Role. The reader ends on the nested object's closing
                        // brace.
                        v.Role =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Role>(reader);
                        continue;
                    default:
                        // Captures UDF-prefixed names as strings and skips the rest.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the RoleRight once the closing brace is reached.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match only.
            return objectType == typeof(RoleRight);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a SegmentCallType. It resembles ResourceCategory but adds IsActive, uses a VistaSMCo
    /// byte, and carries an OrderSegment collection.
    /// </summary>
    public class SegmentCallType_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Skipped by Json.NET during serialization because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(SegmentCallType));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null or any non-object token gives null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new SegmentCallType();
            var currentPropertyName = string.Empty;
            // Iterates property names up to the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Case-sensitive match.
                switch (((String)reader.Value).ToString())
                {
                    case "CodeNumber":
                        v.CodeNumber = reader.ReadAsString();
                        continue;
                    case "Comments":
                        v.Comments = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsActive":
                        // A JSON null makes IsActive false, not null.
                        v.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "SortOrder":
                        v.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Value":
                        v.Value = reader.ReadAsString();
                        continue;
                    case "VistaSMCo":
                        // A JSON null maps VistaSMCo to 0.
                        v.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
                        continue;
                    case "OrderSegment":
                        // Steps onto the array, then deserializes the whole list. A null token
                        // gives a null list.
                        reader.Read(); v.OrderSegment = serializer.Deserialize<List<OrderSegment>>(reader);
                        continue;
                    default:
                        // Stores UDF-prefixed values as text and skips other unknown properties.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the built SegmentCallType.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches SegmentCallType exactly.
            return objectType == typeof(SegmentCallType);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a SerialNumber, the richest model here. Many of its id, flag and date fields stay
    /// nullable, and it has five optional nested objects plus an Equipment list.
    /// </summary>
    public class SerialNumber_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Not reached by Json.NET because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(SerialNumber));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for a JSON null or any non-object token.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new SerialNumber();
            var currentPropertyName = string.Empty;
            // Loops until the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Exact-case name dispatch.
                switch (((String)reader.Value).ToString())
                {
                    case "ChangeReason":
                        // Stored as text. JSON null becomes a null string.
                        v.ChangeReason = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "ExternalId":
                        v.ExternalId = reader.ReadAsString();
                        continue;
                    case "ExternalNumber":
                        v.ExternalNumber = reader.ReadAsString();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "InventoryId":
                        // Stored without GetValueOrDefault, so a JSON null leaves InventoryId null
                        // rather than 0. The same holds for the other nullable ids below.
                        v.InventoryId = reader.ReadAsInt32();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "IsSold":
                        // The nullable result is kept, so JSON null stays null.
                        v.IsSold = reader.ReadAsBoolean();
                        continue;
                    case "LastIntegratedDateTime":
                        // Unlike CreatedDateTime, a null here stays null instead of becoming
                        // DateTime.MinValue.
                        v.LastIntegratedDateTime = reader.ReadAsDateTime();
                        continue;
                    case "LotNumber":
                        v.LotNumber = reader.ReadAsString();
                        continue;
                    case "ManufSerialNumber":
                        v.ManufSerialNumber = reader.ReadAsString();
                        continue;
                    case "OrderLineId":
                        v.OrderLineId = reader.ReadAsInt32();
                        continue;
                    case "RMAId":
                        v.RMAId = reader.ReadAsInt32();
                        continue;
                    case "Selected":
                        // Selected collapses a JSON null to false.
                        v.Selected = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "Serial":
                        v.Serial = reader.ReadAsString();
                        continue;
                    case "ShipmentLineId":
                        v.ShipmentLineId = reader.ReadAsInt32();
                        continue;
                    case "SiteId":
                        v.SiteId = reader.ReadAsInt32();
                        continue;
                    case "WarehouseId":
                        v.WarehouseId = reader.ReadAsInt32();
                        continue;
                    case "Inventory":
                        // Moves onto the value. A Null token short-circuits to null; an object is
                        // read fully by the serializer.
                        reader.Read();
                        v.Inventory =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Inventory>(reader);
                        continue;
                    case "LastUpdatedUser":
                        reader.Read();
                        // The JSON property is LastUpdatedUser, but the value is deserialized as
                        // an Employee.
                        v.LastUpdatedUser =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Employee>(reader);
                        continue;
                    case "OrderLine":
                        reader.Read();
                        // Null-checked single object, read through the serializer.
                        v.OrderLine =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<OrderLine>(reader);
                        continue;
                    case "Site":
                        reader.Read();
                        // Null-checked single Site object.
                        v.Site =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Site>(reader);
                        continue;
                    case "Warehouse":
                        reader.Read();
                        // Null-checked single Warehouse object.
                        v.Warehouse =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<Warehouse>(reader);
                        continue;
                    case "Equipment":
                        // Array read through the serializer. A null token gives a null list.
                        reader.Read(); v.Equipment = serializer.Deserialize<List<Equipment>>(reader);
                        continue;
                    default:
                        // UDF-prefixed names are captured as strings; other unknown names are
                        // skipped with their values.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the SerialNumber once the loop reaches the closing brace.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact SerialNumber type only.
            return objectType == typeof(SerialNumber);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a ServiceCenter with Order and ServiceCenterDivision collections.
    /// </summary>
    public class ServiceCenter_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Json.NET does not call this because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ServiceCenter));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // JSON null or any non-object token gives null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new ServiceCenter();
            var currentPropertyName = string.Empty;
            // Reads properties until the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Case-sensitive match.
                switch (((String)reader.Value).ToString())
                {
                    case "Comments":
                        v.Comments = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Description":
                        v.Description = reader.ReadAsString();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsActive":
                        // A JSON null makes IsActive false.
                        v.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "ServiceCenterNumber":
                        v.ServiceCenterNumber = reader.ReadAsString();
                        continue;
                    case "VistaSMCo":
                        // A JSON null maps VistaSMCo to 0.
                        v.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
                        continue;
                    case "Order":
                        // Steps onto the array and lets the serializer read the full Order list.
                        reader.Read(); v.Order = serializer.Deserialize<List<Order>>(reader);
                        continue;
                    case "ServiceCenterDivision":
                        // Each division goes through the serializer, which can route it to
                        // ServiceCenterDivision_JsonConverter if that converter is registered.
                        reader.Read(); v.ServiceCenterDivision = serializer.Deserialize<List<ServiceCenterDivision>>(reader);
                        continue;
                    default:
                        // Stores UDF-prefixed values as strings and skips other unknown
                        // properties.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the built ServiceCenter.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Exact type match.
            return objectType == typeof(ServiceCenter);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a ServiceCenterDivision: its own fields, a ServiceCenterId key, the parent
    /// ServiceCenter object and an OrderSegment list.
    /// </summary>
    public class ServiceCenterDivision_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Unused by Json.NET for writing because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ServiceCenterDivision));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // JSON null or any non-object token gives null.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new ServiceCenterDivision();
            var currentPropertyName = string.Empty;
            // Iterates property names to the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Exact-case match.
                switch (((String)reader.Value).ToString())
                {
                    case "Comments":
                        v.Comments = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Description":
                        v.Description = reader.ReadAsString();
                        continue;
                    case "DivisionNumber":
                        v.DivisionNumber = reader.ReadAsString();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsActive":
                        v.IsActive = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "ServiceCenterId":
                        // A JSON null ServiceCenterId becomes 0.
                        v.ServiceCenterId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "VistaSMCo":
                        v.VistaSMCo = reader.ReadAsByte().GetValueOrDefault();
                        continue;
                    case "ServiceCenter":
                        // Null-checked parent object. A non-null value is read by the serializer,
                        // and its own nested division list is read again through the serializer.
                        reader.Read();
                        v.ServiceCenter =
                            reader.TokenType == JsonToken.Null ? null : serializer.Deserialize<ServiceCenter>(reader);
                        continue;
                    case "OrderSegment":
                        // Moves onto the array, then reads the whole OrderSegment list.
                        reader.Read(); v.OrderSegment = serializer.Deserialize<List<OrderSegment>>(reader);
                        continue;
                    default:
                        // Captures UDF-prefixed names as strings and skips the rest.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the ServiceCenterDivision.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches ServiceCenterDivision exactly.
            return objectType == typeof(ServiceCenterDivision);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
    /// <summary>
    /// Reads a ServiceLevelAgreement, including its integer ResponseGuarantee and its Contract and
    /// EquipmentPricing collections.
    /// </summary>
    public class ServiceLevelAgreement_JsonConverter : JsonConverter
    {
        /// <summary>
        /// Skipped by Json.NET during serialization because CanWrite is false.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value, typeof(ServiceLevelAgreement));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Returns null for a JSON null or any non-object token.
            if (reader.TokenType != JsonToken.StartObject)
                return null;

            var v = new ServiceLevelAgreement();
            var currentPropertyName = string.Empty;
            // Reads properties until the closing brace.
            while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
            {
                currentPropertyName = ((String)reader.Value).ToString();
                // Case-sensitive dispatch.
                switch (((String)reader.Value).ToString())
                {
                    case "CodeNumber":
                        v.CodeNumber = reader.ReadAsString();
                        continue;
                    case "Comments":
                        v.Comments = reader.ReadAsString();
                        continue;
                    case "CreatedDateTime":
                        v.CreatedDateTime = reader.ReadAsDateTime().GetValueOrDefault();
                        continue;
                    case "CreatedUserId":
                        v.CreatedUserId = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Id":
                        v.Id = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "IsDeleted":
                        v.IsDeleted = reader.ReadAsBoolean().GetValueOrDefault();
                        continue;
                    case "ResponseGuarantee":
                        // A JSON null ResponseGuarantee becomes 0, the same as an explicit 0.
                        v.ResponseGuarantee = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "SortOrder":
                        v.SortOrder = reader.ReadAsInt32().GetValueOrDefault();
                        continue;
                    case "Value":
                        v.Value = reader.ReadAsString();
                        continue;
                    case "Contract":
                        // Steps onto the array and reads the full Contract list. A null token
                        // gives a null list.
                        reader.Read(); v.Contract = serializer.Deserialize<List<Contract>>(reader);
                        continue;
                    case "EquipmentPricing":
                        // Same array handling for EquipmentPricing.
                        reader.Read(); v.EquipmentPricing = serializer.Deserialize<List<EquipmentPricing>>(reader);
                        continue;
                    default:
                        // UDF-prefixed names are stored as strings; every other unknown property
                        // is skipped with its value.
                        if (currentPropertyName.StartsWith("UDF"))
                            v.UserDefinedValuesFromServer[currentPropertyName] = reader.ReadAsString();
                        else
                            reader.Skip();
                        break;
                }
            }
            // Returns the ServiceLevelAgreement once the closing brace ends the loop.
            return v;
        }

        public override bool CanConvert(Type objectType)
        {
            // Only the exact ServiceLevelAgreement type matches.
            return objectType == typeof(ServiceLevelAgreement);
        }

        /// <summary>
        /// Read-only converter.
        /// </summary>
        public override bool CanWrite => false;
    }
}
