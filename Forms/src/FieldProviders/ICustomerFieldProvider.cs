/*
 * Turns a Customer, an edit-rights flag and visibility settings into property cell view models,
 * produced asynchronously.
 */
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface ICustomerFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Customer obj, bool hasRightToEdit, List<FieldVisibilitySettings> visibilitySettings);
    }
}
