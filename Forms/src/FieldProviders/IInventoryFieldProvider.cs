/*
 * Has the same signature as the inspection provider, taking an OrderLine, order id, visibility
 * settings and allowEditWithRights.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IInventoryFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(OrderLine obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
