/*
 * Links an internal integer customer id to a string customer id, together with a name and an
 * email.
 */
namespace Common.Models
{
    public class PaymentCustomerData
    {
        public int InternalCustomerId { get; set; }

        public string CustomerId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }
    }
}
