/*
 * Immutable set of pricing totals that can only be set through the constructors. The longer
 * constructor passes the totals on to the shorter one and then adds a payment id and a paid flag.
 */
using System;

namespace Forms.Helpers;

public class SummaryPricingInfo
{
    public SummaryPricingInfo(
        double subTotal,
        double taxPercentTotal,
        double taxValue,
        double calculatedTotal,
        double discountTotal,
        double previouslyPaid)
    {
        SubTotal = subTotal;
        TaxPercentTotal = taxPercentTotal;
        TaxValue = taxValue;
        CalculatedTotal = calculatedTotal;
        // The discount is stored as a magnitude, so -15.5 and 15.5 both become 15.5. Consumers
        // must apply the sign themselves.
        DiscountTotal = Math.Abs(discountTotal);
        PreviousPayment = previouslyPaid;
    }

    /// <summary>
    /// When this overload is not used, PaymentId stays null and IsPaid stays false.
    /// </summary>
    public SummaryPricingInfo(
        int? paymentId,
        bool isPaid,
        double subTotal,
        double taxPercentTotal,
        double taxValue,
        double calculatedTotal,
        double discountTotal,
        double previouslyPaid) : this(
            subTotal,
            taxPercentTotal,
            taxValue,
            calculatedTotal,
            discountTotal,
            previouslyPaid)
    {
        PaymentId = paymentId;
        IsPaid = isPaid;
    }

    public double SubTotal { get; }
    public double TaxPercentTotal { get; }
    public double TaxValue { get; }
    public double CalculatedTotal { get; }
    public double DiscountTotal { get; }
    public int? PaymentId { get; }
    public bool IsPaid { get; }
    public double PreviousPayment { get; }
}
