/*
 * Mirrors the purchase order provider's parameters for a single PurchaseOrderItem, returning its
 * property cells asynchronously.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IPurchaseOrderItemFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(PurchaseOrderItem obj, int orderid, List<FieldVisibilitySettings> fieldVisibilitySettings, bool allowEditWithRights);
    }
}
