/*
 * Asynchronously produces property cell view models for an Order from it and visibility settings.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IOrderFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Order obj, List<FieldVisibilitySettings> visibilitySettings);
    }
}
