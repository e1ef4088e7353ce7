/*
 * Asynchronously builds property cells for an OrderLine, given an order id, visibility settings
 * and the allowEditWithRights flag.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IInspectionFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
