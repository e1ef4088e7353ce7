/*
 * Offers a single graphic transformer for the process: the first read of Current constructs a
 * GraphicTransformer, and that instance is handed back on every later read.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossGraphicTransformer
    {
        /// <summary>
        /// PublicationOnly holds no lock while the factory runs; if threads race, each may
        /// construct one, and the first to finish wins.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IGraphicTransformer> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IGraphicTransformer>(() => CreateGraphicTransformer(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IGraphicTransformer CreateGraphicTransformer()
        {
            return new GraphicTransformer();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IGraphicTransformer Current
        {
            get
            {
                var ret = Implementation.Value;
                // Reached only when the factory yields null.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
