/*
 * Flat contact record that combines a person's name, phone, extension and email with the site,
 * customer, ship-to and ordering-user details attached to it. Nullable ids mark links that can be
 * absent.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;
using SQLite;

namespace Common.Models
{
    public class ContactData
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Ext { get; set; }
        public string Email { get; set; }
        public bool IsDefault { get; set; }
        public int? SiteId { get; set; }
        public string SiteName { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string ShipToNumber { get; set; }
        public string OrderedBy { get; set; }
        public int? OrderedById { get; set; }
        public int? CustomerId { get; set; }
    }
}
