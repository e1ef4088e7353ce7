/*
 * Flat row that joins one piece of equipment with its customer and site, holding their ids,
 * numbers, names, description and the customer's credit hold flag.
 */
namespace Common.Models
{
    public class EquipmentAndSiteAndCustomer
    {
        public int EquipmentId { get; set; }
        public string EquipmentNumber { get; set; }
        public string SerialNumber { get; set; }
        public string InventoryNumber { get; set; }
        public string EquipmentDescription { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerNumber { get; set; }
        /// <summary>
        /// This flag is nullable, so null means no value is present, which is not the same as
        /// false.
        /// </summary>
        public bool? CreditHold { get; set; }
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        public string SiteNumber { get; set; }
    }
}
