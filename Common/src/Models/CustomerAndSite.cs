/*
 * Flat pairing of a customer's id, name, number and optional credit-hold flag with a site's id,
 * name, number and ship-to region.
 */
using Pelravel.Common.Models;
using Newtonsoft.Json;

namespace Common.Models
{
    public class CustomerAndSite
    {
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerNumber { get; set; }
        public bool? CreditHold { get; set; }

        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public string SiteNumber { get; set; }
        public int ShipToRegionId { get; set; }
    }
}
