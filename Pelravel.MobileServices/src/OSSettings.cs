/*
 * Opens an Android system settings screen from the current activity: the location settings when
 * requested, otherwise this app's details page. On success it returns an already completed
 * response; any exception is stored on the shared _response task instead, which
 * ProcessResponseUrlAction can also complete when the app is returned to through a URL.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Android settings implementation. Part of the external (OS) apps plugin.
    /// </summary>
    public class OSSettings : AbstractOSSettings
    {
        /// <summary>
        /// Android implementation of the <see cref="AbstractOSSettings.SendRequestAction"/> method.
        /// </summary>
        /// <param name="request">Request to send.</param>
        protected override Task<SettingsResponse> SendRequestAction(SettingsRequest request)
        {
            try
            {
                var package = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.PackageName;

                Intent intent = null;
                // The literal "LOCATION_SERVICES" is the only app name handled specially; any
                // other value opens this app's own details page.
                if (request.AppName == "LOCATION_SERVICES")
                {
                    intent = new Intent("android.settings.LOCATION_SOURCE_SETTINGS");
                    // ResolveActivity returns null when no installed activity handles location
                    // settings, so the general settings screen is used as a fallback.
                    if (intent.ResolveActivity(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.PackageManager) == null)
                    {
                        intent = new Intent("android.settings.SETTINGS");
                    }
                }
                else
                {
                    // The "package:" URI scheme names which app's details page to show, here the
                    // current activity's own package.
                    intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS", Android.Net.Uri.Parse("package:" + package));
                }
                intent.AddCategory(Intent.CategoryDefault);

                if (!request.ShouldStartSettingsWithinCurrentWindow)
                {
                    // NewTask starts settings in a separate task instead of on top of the current
                    // activity's back stack.
                    intent.AddFlags(ActivityFlags.NewTask);
                }

                if (intent != null)
                {
                    Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(intent);
                    return Task.FromResult(new SettingsResponse());
                }
                else
                {
                    throw new ApplicationException($"Unable to load the specified app from package bundle: {package}");
                }
            }
            catch (Exception ex)
            {
                _response.TrySetException(ex);
            }
            return _response.Task;
        }

        /// <summary>
        /// The settings screen sends no data back; a return through the URL completes the request.
        /// </summary>
        public override void ProcessResponseUrlAction(string url)
        {
            _response?.TrySetResult(new SettingsResponse());
        }
    }
}
