/*
 * Plain data holder with settable properties for an id, a value, a code number, a customer contact
 * id, a type value and a sort order, with no behavior of its own.
 */
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Pelravel.MobileServices;

namespace Forms.ViewModels
{
    /// <summary>
    /// View placeholder for ContactData as a listing item.
    /// </summary>
    public class ContactInfoData
    {
        public int Id { get; set; }
        public string Value { get; set; }
        public string CodeNumber { get; set; }
        public int CustomerContactId { get; set; }
        public string TypeValue { get; set; }
        public int SortOrder { get; set; }
    }
}
