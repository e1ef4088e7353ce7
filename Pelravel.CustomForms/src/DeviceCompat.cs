/*
 * Picks one of three values by the platform the app is running on.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public static class DeviceCompat
    {
        public static T OnRuntimePlatform<T>(T ios, T android, T windows)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS: return ios; // "iOS"
                case Device.Android: return android; // "Android"
                case Device.UWP: return windows; // "UWP"
                // Any platform without a matching case gets default(T): null for reference types,
                // zero for numbers.
                default: return default(T);
            }
		}
    }
}
