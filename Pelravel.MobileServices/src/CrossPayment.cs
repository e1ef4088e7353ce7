/*
 * Provides the app-wide payment service: on first read, Current builds a PaymentService from this
 * namespace, and that same instance serves every later read.
 */
using System;

namespace Pelravel.MobileServices
{
    public class CrossPayment
    {
        /// <summary>
        /// In PublicationOnly mode, concurrent first reads may each create a PaymentService; only
        /// the first completed one is kept and returned to all.
        /// </summary>
        static Lazy<Pelravel.MobileServices.Abstractions.IPaymentService> Implementation = new Lazy<Pelravel.MobileServices.Abstractions.IPaymentService>(() => CreatePaymentService(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        static Pelravel.MobileServices.Abstractions.IPaymentService CreatePaymentService()
        {
            return new Pelravel.MobileServices.PaymentService();
        }

        /// <summary>
        /// Current plugin implementation to use
        /// </summary>
        public static Pelravel.MobileServices.Abstractions.IPaymentService Current
        {
            get
            {
                var ret = Implementation.Value;
                // Taken only if the factory returns null.
                if (ret == null)
                {
                    throw new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
                }
                return ret;
            }
        }

    }
}
