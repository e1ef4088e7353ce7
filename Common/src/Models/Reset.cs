/*
 * Carries an email address and a first and last name; it has no behavior.
 */
namespace Common.Models
{
    public class Reset
    {
        public string EmailAddress { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
