/*
 * Asynchronously builds property cells for an OrderLine and a model Task, written fully qualified
 * since System.Threading.Tasks.Task is also in scope.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface ITaskFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, Common.Models.Generated.Task task, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
