/*
 * Gives access to a single OS settings service, creating OSSettings the first time Current is read
 * and reusing that instance afterwards.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossOSSettings
    {
        /// <summary>
        /// PublicationOnly does not cache a factory exception, so a failed creation is retried on
        /// the next read instead of failing every later read.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IOSSettings> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IOSSettings>(() => CreateOSSettings(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IOSSettings CreateOSSettings()
        {
            return new OSSettings();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IOSSettings Current
        {
            get
            {
                var ret = Implementation.Value;
                // Construction errors never reach this check; they are thrown by Value itself.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
