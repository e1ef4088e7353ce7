/*
 * Exposes one shared local notifier, built lazily as LocalNotifier on the first read of Current
 * and returned unchanged on each read after that.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossLocalNotifier
    {
        /// <summary>
        /// With PublicationOnly, simultaneous first reads can each construct a LocalNotifier, but
        /// every caller ends up with the first one published.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.ILocalNotifier> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.ILocalNotifier>(() => CreateLocalNotifier(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.ILocalNotifier CreateLocalNotifier()
        {
            return new LocalNotifier();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.ILocalNotifier Current
        {
            get
            {
                var ret = Implementation.Value;
                // Only a null factory result reaches this throw.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
