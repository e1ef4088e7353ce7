/*
 * Asynchronously builds property cells for a PurchaseOrder from it, an order id, field visibility
 * settings and the allowEditWithRights flag.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IPurchaseOrderFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(PurchaseOrder obj, int orderid, List<FieldVisibilitySettings> fieldVisibilitySettings, bool allowEditWithRights);
    }
}
