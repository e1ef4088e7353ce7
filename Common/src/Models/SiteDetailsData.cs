/*
 * Holds a site's comments and a code value as plain strings.
 */
namespace Common.Models
{
    public class SiteDetailsData
    {
        public string Comments { get; set; }
        public string CodeValue { get; set; }
    }
}
