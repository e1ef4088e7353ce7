using System;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Type of payment request
    /// </summary>
    public enum PaymentType
    {
        /// <summary>
        /// ACH and CreditCard are the payment methods a payment request can carry.
        /// </summary>
        ACH,
        CreditCard
    }

    /// <summary>
    /// Payment status enum
    /// </summary>
    public enum PaymentStatus
    {
        /// <summary>
        /// The payment service was successful
        /// </summary>
        Authorized,
        /// <summary>
        /// The payment service failed
        /// </summary>
        Failed,
        /// <summary>
        /// The payment service successfully applied the payment
        /// </summary>
        Posted,
        /// <summary>
        /// The payment service cancelled the payment.
        /// </summary>
        Cancelled
    }
}
