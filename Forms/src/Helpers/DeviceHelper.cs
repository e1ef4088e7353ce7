/*
 * Picks a value per platform and uses it to open a location search in the platform's own map app.
 */
using System;
using System.Net;

using Xamarin.Forms;

namespace Forms.Helpers
{
    public class DeviceHelper
    {
        public static T OnPlatform<T>(T ios, T android, T windows)
        {


            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return ios;
                case Device.Android:
                    return android;
                case Device.UWP:
                    return windows;
            }

            // Platforms other than these three get default(T), for example null for a string.
            return default(T);
        }

        public static void OpenMap(string locationInfoToEncode)
        {
            // Encoding keeps spaces and punctuation in the address from breaking the query string,
            // so "1 Main St" becomes "1+Main+St".
            string encodedLocation = WebUtility.UrlEncode(locationInfoToEncode);

            Device.OpenUri(new Uri(OnPlatform
            (
                $"http://maps.apple.com/?q={encodedLocation}",
                $"geo:0,0?q={encodedLocation}",
                $"bingmaps:?where={encodedLocation}"
            )));
        }
    }
}
