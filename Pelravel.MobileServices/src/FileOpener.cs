/*
 * Opens a file in whichever app handles its mime type by starting a view intent from the current
 * activity. OpenAsync marks the path as internal when it lies outside external storage, GetUri
 * turns it into a file URI or a FileProvider content URI, and content URIs get a read grant. The
 * returned task is already completed once the activity starts.
 */
using Android.App;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;
using Pelravel.MobileServices.Abstractions;
using Plugin.CurrentActivity;
using System.Threading.Tasks;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

namespace Pelravel.MobileServices
{
    public class FileOpener : AbstractFileOpener
    {
        public override Task OpenAsync(string filepath, string mimeType)
        {
            var path = Environment.ExternalStorageDirectory.Path;
            // Paths outside external storage are treated as app-internal and must go through the
            // FileProvider.
            var isInternal = !filepath.StartsWith(path);

            var uri = GetUri(filepath, isInternal);
            var intent = new Intent();
            intent.SetAction(Intent.ActionView);
            intent.SetDataAndType(uri, mimeType);

            // The receiving app needs this grant to read a content URI; file URIs get no flag.
            if (uri.Scheme == ContentResolver.SchemeContent) intent.SetFlags(ActivityFlags.GrantReadUriPermission);

            CrossCurrentActivity.Current.Activity.StartActivity(intent);
            return Task.CompletedTask;
        }

        private static Uri GetUri(string filepath, bool isInternal)
        {
            var currentActivity = CrossCurrentActivity.Current.Activity;
            using (var file = new File(filepath))
            {
                // Only external files on versions below N get a plain file URI; all other cases
                // use the FileProvider.
                if (!isInternal && Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.N)
                {
                    return Uri.FromFile(file);
                }

                // The authority must match the FileProvider declared in the app manifest as
                // "<package>.fileprovider".
                var authority = currentActivity.PackageName + ".fileprovider";
                return FileProvider.GetUriForFile(currentActivity, authority, file);
            }
        }
    }
}
