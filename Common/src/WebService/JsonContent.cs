/*
 * Wraps a JSON string as a request body: each GetContent call builds a new UTF-8 application/json
 * StringContent from the stored text.
 */
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Common.WebService
{
    public class JsonContent : IOpenDataContent
    {
        public string Content { get; }

        public JsonContent(string content)
        {
            Content = content;
        }

        public Task<HttpContent> GetContent(CancellationToken token = default)
        {
            return Task.FromResult((HttpContent)new StringContent(Content, Encoding.UTF8, "application/json"));
        }
    }
}
