/*
 * A request launches another installed app by package id and passes the coordinates as intent
 * extras. A URL handed back later is parsed into a NavigatorResponse that completes _response.
 */
using Android.App;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using System.Threading.Tasks;

namespace Pelravel.MobileServices
{
    public class ExternalNavigator : AbstractExternalNavigator
    {
        public override void ProcessResponseUrlAction(string url)
        {
            try
            {
                // Strips the prefix built from CurrentAppProtocol, ResponseHost and "/?data=",
                // leaving the escaped JSON payload.
                var uriData = url.Replace(CurrentAppProtocol + "://" + ResponseHost + "/?data=", string.Empty);
                var unescapedData = Uri.UnescapeDataString(uriData);
                var response = JsonConvert.DeserializeObject<NavigatorResponse>(unescapedData);
                _response.TrySetResult(response);
            }
            catch (Exception exc)
            {
                _response.TrySetException(exc);
            }
        }

        protected override Task<NavigatorResponse> SendRequestAction(NavigatorRequest request)
        {
            try
            {
                string packageId = "com.brimeto.fsm.navigation.pelravel";
                var intent = Application.Context.PackageManager.GetLaunchIntentForPackage(packageId);

                // GetLaunchIntentForPackage gives null when the package is not installed, which
                // falls through to the ApplicationException below.
                if (intent != null)
                {
                    intent.PutExtra("Latitude".ToLower(), request.Latitude.ToString());
                    intent.PutExtra("Longitude".ToLower(), request.Longitude.ToString());

                    CrossCurrentActivity.Current.Activity.StartActivity(intent);
                    // Success completes at once with an empty response and does not wait for
                    // _response.
                    return Task.FromResult(new NavigatorResponse());
                }
                throw new ApplicationException("Unable to load the specified app from package bundle: " + packageId);
            }
            catch (Exception exc)
            {
                // The caught error is placed on _response, and that task is returned, so a caller
                // awaiting it observes the exception.
                _response.TrySetException(exc);
            }
            return _response.Task;
        }
    }
}
