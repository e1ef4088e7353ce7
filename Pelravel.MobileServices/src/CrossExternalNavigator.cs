/*
 * Gives the app one shared external navigator. The first read of Current builds an
 * ExternalNavigator through the lazy field, and every later read returns that same instance.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossExternalNavigator
    {
        /// <summary>
        /// PublicationOnly lets several threads run the factory at once on a first read, but only
        /// the first finished instance is kept. A factory exception is not cached, so the next read
        /// tries again.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IExternalNavigator> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IExternalNavigator>(() => CreateExternalNavigatorService(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IExternalNavigator CreateExternalNavigatorService()
        {
            return new ExternalNavigator();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IExternalNavigator Current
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
