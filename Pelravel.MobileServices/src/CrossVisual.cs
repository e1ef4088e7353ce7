/*
 * Shares one visual-interface service across the app, lazily creating a PhotoHelper from the
 * abstractions namespace on the first read of Current and returning it from then on.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossVisual
    {
        /// <summary>
        /// PublicationOnly keeps no lock during creation; racing threads may each build a
        /// PhotoHelper, and the first one published wins.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IVisualInterface> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IVisualInterface>(() => CreateVisual(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IVisualInterface CreateVisual()
        {
            return new Pelravel.MobileServices.Abstractions.PhotoHelper();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IVisualInterface Current
        {
            get
            {
                // The lazy field constructs the instance on this first access.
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
