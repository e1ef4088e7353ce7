/*
 * Exposes one process-wide file opener, created as a FileOpener on the first read of Current and
 * reused afterwards.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossFileOpener
    {
        /// <summary>
        /// Under PublicationOnly, racing threads may each construct a FileOpener, yet all of them
        /// receive whichever instance was published first.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IFileOpener> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IFileOpener>(() => CreateFileOpener(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IFileOpener CreateFileOpener()
        {
            return new Pelravel.MobileServices.FileOpener();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IFileOpener Current
        {
            get
            {
                var ret = Implementation.Value;
                // This branch throws only if the factory hands back null; an exception from the
                // constructor instead comes out of Implementation.Value.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }
    }
}
