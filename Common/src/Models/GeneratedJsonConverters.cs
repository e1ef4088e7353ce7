/*
 * Reads CompanyAppVersionInfo records from JSON, singly or as a list wrapped in Versions, by
 * walking the reader's tokens by hand. ReadJsonStatic does the shared work: it fills one record
 * from an object's properties and stops on that object's closing brace. The array loops depend on
 * this, because the next call sees EndObject and returns null, and the loop's own Read then steps
 * past the brace. Both converters turn off writing, so the serializer writes these types its usual
 * way.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Common.Helpers;
using Newtonsoft.Json;
using System.Linq;
using Common;
using Common.Models;

namespace Common.Models
{
public class CompanyAppVersionInfo_JsonConverter : JsonConverter
{

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        serializer.Serialize(writer, value, typeof(CompanyAppVersionInfo));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // A single record must be an object; the list readers below handle arrays.
        if (reader.TokenType == JsonToken.StartArray)
        {
            throw new JsonSerializationException("Expected a JSON object for CompanyAppVersionInfo.");
        }
        return CompanyAppVersionInfo_JsonConverter.ReadJsonStatic(reader, objectType, existingValue, serializer);
    }
    /// <summary>
    /// Expects the reader already inside the array, on an element or on EndArray, and stops on
    /// EndArray without consuming it. For [{...},{...}] each object yields one item, and each null
    /// return steps over a closing brace.
    /// </summary>
    public static List<CompanyAppVersionInfo> HandleVersionArray(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var items = new List<CompanyAppVersionInfo>();
        while (reader.TokenType != JsonToken.EndArray)
        {
            var item = CompanyAppVersionInfo_JsonConverter.ReadJsonStatic(reader, objectType, existingValue, serializer) as CompanyAppVersionInfo;
            if (item != null)
            {
                items.Add(item);
                continue;
            }
            // Read past this
            reader.Read();
        }
        return items;
    }

    public static object ReadJsonStatic(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Returning null at EndObject is the signal callers use to advance past the object's end.
        if (reader.TokenType == JsonToken.Null) return null;
    
        if (reader.TokenType == JsonToken.EndObject) return null;
        var item = DependencyManager.GetModel<CompanyAppVersionInfo>(x => x.CreateNew<CompanyAppVersionInfo>(-1, true));
        while (reader.TokenType != JsonToken.EndObject)
        {
            // Moves from the opening brace onto the first property name.
            if (reader.TokenType == JsonToken.StartObject) reader.Read();
            if (reader.TokenType == JsonToken.PropertyName)
            {
                // Names are lower-cased before matching, so CompanyID and companyId both hit the
                // first case.
                switch (reader.Value.ToString().ToLowerInvariant())
                {
                    case "companyid":
                        {
                            item.CompanyId = reader.ReadAsInt32();
                            // ReadAsInt32 leaves the reader on the value; this Read moves on to
                            // the next property name or the closing brace.
                            reader.Read();
                            continue;
                        }
        
                    case "appversion":
                        {
                            item.AppVersion = reader.ReadAsString();
                            reader.Read();
                            continue;
                        }
        
                    case "startdate":
                        {
                            item.StartDate = reader.ReadAsDateTime().Value;
                            reader.Read();
                            continue;
                        }
        
                    case "enddate":
                        {
                            item.EndDate = reader.ReadAsDateTime();
                            reader.Read();
                            continue;
                        }
        
                }
                // We didn't find the property, skip its value
                reader.Skip();
                reader.Read();
            }
        }

        return item;
    }

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(CompanyAppVersionInfo);
    }

    /// <summary>
    /// With CanWrite false, the serializer writes this type its usual way and does not call
    /// WriteJson.
    /// </summary>
    public override bool CanWrite => false;
}
}
namespace Common.Models
{
public class Versions_JsonConverter : JsonConverter
{

    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Versions);
    }

    public override bool CanWrite => false;

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var items = new List<CompanyAppVersionInfo>();
        // Moves from the opening bracket onto the first element.
        if (reader.TokenType == JsonToken.StartArray)
        {
            reader.Read();
        }
        while (reader.TokenType != JsonToken.EndArray)
        {
            var item = CompanyAppVersionInfo_JsonConverter.ReadJsonStatic(reader, objectType, existingValue, serializer) as CompanyAppVersionInfo;
            if (item != null)
            {
                items.Add(item);
                continue;
            }
            // Read past this
            reader.Read();
        }
        // The reader is left on the array's EndArray token.
        return new Versions
        {
            CurrentVersions = items
        };
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }
}
}
