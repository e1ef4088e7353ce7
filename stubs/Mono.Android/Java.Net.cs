// Stand-in for Mono.Android's Java.Net: content-type guesses by name (the served MimeTypesMap table) and
// by the leading bytes of a stream.
using System.IO;
using System.Linq;
using HeyRed.Mime;

namespace Java.Net
{
    public abstract class URLConnection : Java.Lang.Object
    {
        public static string GuessContentTypeFromName(string fname)
        {
            var mime = MimeTypesMap.GetMimeType(fname ?? "");
            return mime == "application/octet-stream" ? null : mime;
        }

        /// <summary>Null when the stream can't be rewound or its start is no known signature.</summary>
        public static string GuessContentTypeFromStream(Stream @is)
        {
            if (!@is.CanSeek)
                return null;
            var head = new byte[8];
            var position = @is.Position;
            var read = @is.Read(head, 0, head.Length);
            @is.Position = position;
            bool StartsWith(params byte[] signature) => read >= signature.Length && head.Take(signature.Length).SequenceEqual(signature);
            if (StartsWith(0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A))
                return "image/png";
            if (StartsWith(0xFF, 0xD8, 0xFF))
                return "image/jpeg";
            if (StartsWith((byte)'G', (byte)'I', (byte)'F', (byte)'8'))
                return "image/gif";
            if (StartsWith((byte)'<', (byte)'?', (byte)'x', (byte)'m', (byte)'l'))
                return "application/xml";
            return null;
        }
    }
}
