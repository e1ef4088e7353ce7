/*
 * Asynchronously builds property cells for an OrderLine and a Resource, plus order id, visibility
 * settings and allowEditWithRights.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IResourceFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, Resource resource, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
