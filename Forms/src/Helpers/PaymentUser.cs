/*
 * Data holder that links a payment's id, paid total and collection date to a user id.
 */
using System;

namespace Forms.Helpers;

public class PaymentUser
{
    public int PaymentId { get; set; }
    public double PaymentTotalPaidAmount { get; set; }
    public DateTime PaymentCollectionDate { get; set; }
    public int UserId { get; set; }
}
