using Pelravel.MobileServices.Abstractions;
using System;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Entry point for the data formatter. The type can be chosen generically or by a runtime Type,
    /// and is created once, when Current is first read.
    /// </summary>
    public class CrossDataFormatter
    {
        private static System.Type _formatterType = typeof(Pelravel.MobileServices.Abstractions.DataFormatter);

        /// <summary>
        /// PublicationOnly lets concurrent first reads each create a formatter, but only the first
        /// one stored is kept. A failed creation is retried on the next access.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.ISingleDataFormatter> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.ISingleDataFormatter>(() => CreateFormatter(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// This allows registering a certain formatter. We currently
        /// only have one available, but the containing apps may require 
        /// invoking this anyway, in order to be a bit more future-proof.
        /// </summary>
        /// <typeparam name="T">The type of the formatter service to choose.</typeparam>
        /// <returns>void</returns>
        public static void ChooseFormatter<T>() where T : ISingleDataFormatter
        {
            // This has no effect once Current has been read, because the Lazy value is already
            // created.
            _formatterType = typeof(T);
        }

        /// <summary>
        /// This allows registering a certain formatter. We currently
        /// only have one available, but the containing apps may require 
        /// invoking this anyway, in order to be a bit more future-proof.
        /// </summary>
        /// <param name="formatterType">The type of the formatter service to choose.</param>
        /// <returns>void</returns>
        public static void ChooseFormatter(Type formatterType)
        {
            // Types that don't implement ISingleDataFormatter, and non-class types, are ignored
            // silently and the previous choice stays. Abstract classes pass this check and would
            // fail later, when they are instantiated.
            if (typeof(ISingleDataFormatter).IsAssignableFrom(formatterType) && formatterType.IsClass)
            {
                _formatterType = formatterType;
            }
        }

        static Pelravel.MobileServices.Abstractions.ISingleDataFormatter CreateFormatter()
        {
            // The chosen type must have a public parameterless constructor.
            return (Pelravel.MobileServices.Abstractions.ISingleDataFormatter)System.Activator.CreateInstance(_formatterType);
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.ISingleDataFormatter Current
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
