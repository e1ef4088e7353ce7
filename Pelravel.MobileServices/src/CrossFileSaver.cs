/*
 * Hands out a single shared FileSaver, built lazily when Current is first read and returned on
 * every read after that.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossFileSaver
    {
        /// <summary>
        /// With PublicationOnly, an exception thrown while constructing is not remembered, so a
        /// failed first read does not stop later reads from trying again.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IFileSaver> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IFileSaver>(() => CreateFileSaver(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IFileSaver CreateFileSaver()
        {
            return new FileSaver();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IFileSaver Current
        {
            get
            {
                // Reading Value triggers construction on first access.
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
