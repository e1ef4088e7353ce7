/*
 * Converts objects to and from JSON text with Newtonsoft.Json, offering synchronous methods plus
 * async wrappers that run the same work on a task-pool thread through Task.Factory.StartNew.
 * Stream reading goes through the one JsonSerializer held in Current, while string conversions
 * call JsonConvert directly. GetJsonId builds on the dictionary deserializer to pull out an
 * integer "Id".
 */
using Common.Constants;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Common.Helpers
{
    public class JSONSerializer : ISerializer
    {
        public JSONSerializer()
        {
            Current = new JsonSerializer();
        }

        public JsonSerializer Current { get; }

        public Task<string> GetBodyStringAsync(object content)
        {
            return Task.Factory.StartNew(() => GetBodyString(content));
        }

        public Task<T> GetObjectAsync<T>(string json)
        {
            return Task.Factory.StartNew(() => GetObject<T>(json));
        }

        public string GetBodyString(object content)
        {
            // Formatting.None gives compact single-line text, and null-valued properties are left
            // out of the output.
            return JsonConvert.SerializeObject(content, Formatting.None, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            });
        }

        public T GetObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public T GetObjectFromStream<T>(Stream stream, bool shouldLeaveStreamOpen = false, int? bufferSize = null)
        {
            // The buffer is sized to the stream when possible: a seekable 1,000-byte stream gets
            // 1000, an empty seekable one gets 1 through the Max floor, and a non-seekable one
            // gets 65536.
            var realBufferSize = bufferSize ?? (stream.CanSeek ? (int)Math.Max(1L, Math.Min(65536L, stream.Length)) : 65536);

            using (var streamReader = new StreamReader(stream, Encoding.UTF8, true, realBufferSize, shouldLeaveStreamOpen))
            using (var jsonTextReader = new JsonTextReader(streamReader))
            {
                return Current.Deserialize<T>(jsonTextReader);
            }
        }

        public Task<T> GetObjectFromStreamAsync<T>(Stream stream, bool shouldLeaveStreamOpen = false, int? bufferSize = null)
        {
            return Task.Factory.StartNew(() => GetObjectFromStream<T>(stream, shouldLeaveStreamOpen));
        }

        public Task<Dictionary<string, string>> DeserializeJsonGenericAsync(string content)
        {
            return Task.Factory.StartNew(() => DeserializeJsonGeneric(content));
        }

        public Dictionary<string, string> DeserializeJsonGeneric(string content)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(content);
        }

        public async Task<int> GetJsonId(string content)
        {
            // Null or empty content yields 0 without any parsing.
            if (content == null || content.Equals(string.Empty))
                return 0;

            var json = await DeserializeJsonGenericAsync(content);

            var result = 0;
            // A missing "Id" key, or one whose value is not an integer, leaves the result at 0,
            // since int.TryParse sets it to 0 on failure.
            if (!json.ContainsKey("Id"))
                return result;

            json.TryGetValue("Id", out var value);

            int.TryParse(value, out result);

            return result;
        }
    }
}
