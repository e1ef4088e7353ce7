using System;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Entry point for the analytics service. The concrete type is chosen through a static field
    /// and created once, on first access to Current.
    /// </summary>
    public class CrossAnalytics
    {
        private static System.Type _analyticsType = typeof(Pelravel.MobileServices.Abstractions.McAnalytics);

        /// <summary>
        /// With PublicationOnly, racing threads may each build an instance, but all callers get the
        /// first one stored. A factory exception is not cached, so the next access tries again.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IAnalytics> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IAnalytics>(() => CreateAnalytics(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// This allows registering a certain analytics service. We currently
        /// only have one available, but the containing apps may require 
        /// invoking this anyway, in order to be a bit more future-proof.
        /// </summary>
        /// <typeparam name="T">The type of the analytics service to choose.</typeparam>
        /// <returns>void</returns>
        public static void ChooseAnalytics<T>() where T : Pelravel.MobileServices.Abstractions.IAnalytics
        {
            // This only takes effect before Current is first read. After that the Lazy value is
            // already fixed.
            _analyticsType = typeof(T);
        }

        static Pelravel.MobileServices.Abstractions.IAnalytics CreateAnalytics()
        {
            // This needs a public parameterless constructor on the chosen type, or it throws.
            return (Pelravel.MobileServices.Abstractions.IAnalytics)System.Activator.CreateInstance(_analyticsType);
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IAnalytics Current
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
