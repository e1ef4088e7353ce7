using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Builds the property rows for a customer contact.
    /// </summary>
    public interface ICustomerContactFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(CustomerContact contact, List<FieldVisibilitySettings> visibilitySettings);
    }
}
