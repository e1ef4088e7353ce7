/*
 * Carries a confirmation code together with an email address and password as one plain data
 * object.
 */
using Newtonsoft.Json;

namespace Common.Models
{
    public class Activation
    {
        public string ConfirmationCode { get; set; }

        public string EmailAddress { get; set; }

        public string Password { get; set; }
    }
}
