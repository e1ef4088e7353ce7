using Android.Webkit;

namespace Pelravel.MobileServices
{
    public static class UriExtenstions
    {
        /// <summary>
        /// Retrieves the mime type of the given file based on its extension.
        /// </summary>
        /// <param name="uri">The Android Uri object</param>
        /// <returns>The mime type</returns>
        public static string GetMimeType(this Android.Net.Uri uri)
        {
            // The extension is taken from the URI string itself. A URI without a recognizable
            // extension gives an empty extension and a null mime type.
            var extension = MimeTypeMap.GetFileExtensionFromUrl(uri.ToString());
            return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
        }
    }
}
