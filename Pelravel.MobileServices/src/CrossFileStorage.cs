/*
 * Provides the app-wide file storage service: Current lazily creates a FileSystemHelper from the
 * abstractions namespace on first use and then returns that same object each time.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossFileStorage
    {
        /// <summary>
        /// Concurrent first reads may build several FileSystemHelper objects under PublicationOnly,
        /// but only one is published and the rest are dropped.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IFileStorage> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IFileStorage>(() => CreateFileStorage(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IFileStorage CreateFileStorage()
        {
            return new Pelravel.MobileServices.Abstractions.FileSystemHelper();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IFileStorage Current
        {
            get
            {
                var ret = Implementation.Value;
                // Only a null factory result leads here.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
