// Stand-in for Mono.Android's Android.Net.Wifi: the device's Wi-Fi connection.
using Android.Content;

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        static readonly WifiManager device = new WifiManager();

        public static WifiManager FromContext(Context context) => device;

        /// <summary>Null while the device is on no Wi-Fi network (the device side sets it).</summary>
        public WifiInfo ConnectionInfo { get; set; }
    }

    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>As Android gives it: a UTF-8 name in double quotes.</summary>
        public string SSID { get; set; }
    }
}
