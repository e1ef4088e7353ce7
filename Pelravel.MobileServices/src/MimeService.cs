using System;
using System.IO;
using Android.Net;
using Java.Net;
using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Provides the mime types of a file.
    /// </summary>
    public class MimeService : IMimeService
    {
        /// <summary>
        /// Gets the mime type of the specified file.
        /// </summary>
        /// <param name="filePath">Path to the file.</param>
        /// <returns>Mime type of file.</returns>
        public string GetMime(string filePath)
        {
            // The lookups are tried cheapest-first. Each one returns null on failure so the next
            // can run, and the result is null if all three fail.
            return UriGetMimeFromExtension(filePath)
                   ?? UrlConnectionGetMimeFromExtension(filePath)
                   ?? UrlConnectionGetMimeFromContents(filePath);
        }

        //This appears to be the best method to obtain the correct mime type. While more reliant on
        //android's native code, it handles most common cases.
        private static string UriGetMimeFromExtension(string filename)
        {
            try
            {
                using (var imageFile = new Java.IO.File(filename))
                {
                    var imageUri = Android.Net.Uri.FromFile(imageFile);

                    // This uses the Uri extension for the mime type. Exceptions from it become
                    // null.
                    return imageUri.GetMimeType();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        //It would seem that this method doesn't work for many files. For example, jpegs
        private static string UrlConnectionGetMimeFromExtension(string filename)
        {
            try
            {
                // This looks only at the file name, so a missing or unreadable file does not
                // matter here.
                return URLConnection.GuessContentTypeFromName(filename);
            }
            catch (Exception)
            {
                return null;
            }
        }

        //Guessing from the contents is highly unreliable and could potentially entail opening up multiple streams, hence its of last resort
        //in the method above.
        private static string UrlConnectionGetMimeFromContents(string filename)
        {
            try
            {
                // The file is actually opened and its leading bytes inspected. A missing file or a
                // permission error yields null.
                using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    return URLConnection.GuessContentTypeFromStream(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
