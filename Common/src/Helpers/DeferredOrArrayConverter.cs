/*
 * A Json.NET read-only converter for List<T> properties. It accepts a JSON array, null, a
 * "__deferred" object (read as null), or a single object, which becomes a one-item list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Helpers
{
    public class DeferredOrArrayConverter<T> : JsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(List<T>);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.Array)
            {
                return token.ToObject<List<T>>();
            }
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            try
            {
                // Indexing a token that is not an object, such as a string or number, throws. The
                // empty catch lets that case fall through to the single-item conversion.
                if (token["__deferred"] != null)
                {
                    return null;
                }
            }
            catch { }
            // A single object is returned as a one-item List<T>.
            return new List<T> { token.ToObject<T>() };
        }

        /// <summary>
        /// Because CanWrite is false, Json.NET serializes these properties itself and never calls
        /// WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
