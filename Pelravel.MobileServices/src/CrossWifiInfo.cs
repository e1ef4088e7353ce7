/*
 * Supplies a single Wi-Fi information service, constructed as WifiInfo on the first read of
 * Current and reused for all later reads.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossWifiInfo
    {
        /// <summary>
        /// PublicationOnly publishes the first finished instance, and when the factory throws it
        /// lets the next read try again rather than rethrowing a cached error.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IWifiInfo> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IWifiInfo>(() => CreateWifiInfo(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IWifiInfo CreateWifiInfo()
        {
            return new WifiInfo();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IWifiInfo Current
        {
            get
            {
                var ret = Implementation.Value;
                // Only a null result lands here.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
