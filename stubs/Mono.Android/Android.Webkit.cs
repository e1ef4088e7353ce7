// Stand-in for Mono.Android's Android.Webkit: MIME types by extension from the served MimeTypesMap table.
using System.Text.RegularExpressions;
using HeyRed.Mime;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        const string Unknown = "application/octet-stream";

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension of the URL's last path segment, without query or fragment; "" when there is none.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
                return "";
            var path = url.Split('#')[0].Split('?')[0];
            var filename = path.Substring(path.LastIndexOf('/') + 1);
            var dot = filename.LastIndexOf('.');
            return dot >= 0 && Regex.IsMatch(filename, @"^[a-zA-Z_0-9.\-()%]+$") ? filename.Substring(dot + 1) : "";
        }

        /// <summary>Null for an extension the table doesn't know.</summary>
        public string GetMimeTypeFromExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return null;
            var mime = MimeTypesMap.GetMimeType("file." + extension.ToLowerInvariant());
            return mime == Unknown && extension.ToLowerInvariant() != "bin" ? null : mime;
        }
    }
}
