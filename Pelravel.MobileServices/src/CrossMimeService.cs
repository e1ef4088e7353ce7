using System;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Provides mime type services across supported platforms
    /// </summary>
    public class CrossMimeService
    {
        /// <summary>
        /// Singleton lazy instance of the interface
        /// </summary>
        static readonly Lazy<global::Pelravel.MobileServices.Abstractions.IMimeService> Implementation = new Lazy<global::Pelravel.MobileServices.Abstractions.IMimeService>(() => CreateMimeService(), global::System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Creates the cross platform mime service singleton
        /// Factory Method
        /// </summary>
        /// <returns>Service instance</returns>
        static global::Pelravel.MobileServices.Abstractions.IMimeService CreateMimeService()
        {
            // A new MimeService is built per factory call. The Lazy wrapper makes sure only one
            // result is kept and shared.
            return new MimeService();
        }

        /// <summary>
        /// Current services singleton
        /// </summary>
        public static global::Pelravel.MobileServices.Abstractions.IMimeService Current
        {
            get
            {
                // With PublicationOnly, concurrent first reads may run the factory several times,
                // yet all of them return the same stored instance.
                global::Pelravel.MobileServices.Abstractions.IMimeService ret = Implementation.Value;
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }
    }
}
