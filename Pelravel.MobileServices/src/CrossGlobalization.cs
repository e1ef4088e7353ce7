/*
 * Supplies one shared globalization service by lazily creating the Globalization class on the
 * first read of Current; on this platform that class reports the default locale as a hyphenated
 * tag.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossGlobalization
    {
        /// <summary>
        /// PublicationOnly publishes the first completed instance to all threads, and if the
        /// factory throws, construction is retried on a later read.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IGlobalization> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IGlobalization>(() => CreateGlobalizer(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IGlobalization CreateGlobalizer()
        {
            return new Globalization();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IGlobalization Current
        {
            get
            {
                var ret = Implementation.Value;
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
