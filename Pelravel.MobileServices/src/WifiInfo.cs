/*
 * Returns the SSID of the current Wi-Fi connection, or null when there is none or reading it
 * throws.
 */
using System;
using Android.Net.Wifi;
using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Wifi Info
    /// </summary>
    public class WifiInfo : IWifiInfo
    {
        /// <summary>
        /// Android name
        /// </summary>
        public string GetName()
        {
            string wifiName = null;

            try
            {
                WifiManager wifiManager = WifiManager.FromContext(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                var connectionInfo = wifiManager?.ConnectionInfo;
                wifiName = connectionInfo?.SSID;
                // Android wraps UTF-8 SSIDs in double quotes, so "\"Home\"" becomes "Home"; names
                // without both quotes are returned unchanged.
                if (wifiName != null && wifiName.StartsWith("\"") && wifiName.EndsWith("\""))
                {
                    wifiName = wifiName.Substring(1, wifiName.Length - 2);
                }
            }
            catch
            {
            }

            return wifiName;
        }
    }
}
