/*
 * Describes a company an employee can switch to: employee and optional division ids, company name
 * and guid, four version strings and an optional division-and-region flag.
 */
namespace Common.Models
{
    public class SwitchCompany
    {
        public int EmployeeId { get; set; }

        public int? EmployeeDivisionId { get; set; }

        public string CompanyName { get; set; }

        public string CompanyGuid { get; set; }

        public string CoreVersionNumber { get; set; }

        public string CompanyVersionNumber { get; set; }

        public string ApiVersionNumber { get; set; }

        public string UiVersionNumber { get; set; }

        public bool? DivisionAndRegionEnabled { get; set; }
    }
}
