/*
 * Turns a caller's stream into a multipart form body with a "Description" text part and a "files"
 * part that carries the file name. Each GetContent call copies the stream into a new MemoryStream,
 * so the body does not hold on to the caller's stream.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Common.WebService
{
    public class UploadContent : IOpenDataContent
    {
        public string FileName { get; }
        public string Description { get; }

        public Stream ContentStream { get; }

        public UploadContent(Stream stream, string description, string fileName)
        {
            ContentStream = stream;
            Description = description;
            FileName = fileName;
        }


        public async Task<HttpContent> GetContent(CancellationToken token = default)
        {
            return await GetMultipartContentAsync(ContentStream, Description, FileName);
        }

        private static async Task<StreamContent> CreateFileContentAsync(Stream stream)
        {
            MemoryStream requestStream = new MemoryStream();

            await stream.CopyToAsync(requestStream).ConfigureAwait(false);

            // The source is copied from its current position and then rewound to 0 for reuse,
            // which needs a seekable stream; the copy is rewound so that StreamContent sends it
            // from the start.
            stream.Position = 0;
            requestStream.Position = 0;

            var fileContent = new StreamContent(requestStream);

            // The file part is always labelled application/octet-stream, whatever the file type.
            fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");

            return fileContent;
        }

        private static async Task<MultipartFormDataContent> GetMultipartContentAsync(Stream stream, string description, string fileName)
        {
            var fileContent = await CreateFileContentAsync(stream).ConfigureAwait(false);

            var formData = new MultipartFormDataContent
            {
                { new StringContent(description, Encoding.UTF8), "Description" },
                { fileContent, "files", fileName }
            };

            return formData;
        }
    }
}
