/*
 * Pairs an email with a password as one plain data object.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;
using SQLite;

namespace Common.Models
{
    public class Credentials
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
