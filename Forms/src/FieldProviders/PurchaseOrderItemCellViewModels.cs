/*
 * Adds a GetPurchaseOrderItemCellViewModels extension method on PurchaseOrderItem. It forwards to
 * the IPurchaseOrderItemFieldProvider that DependencyService resolves once, in the static field
 * initializer, and returns that provider's cells unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models.Generated;
using Xamarin.Forms;
using ViewModels;

namespace Forms.FieldProviders
{
    public static class PurchaseOrderItemCellViewModels
    {
        private static readonly IPurchaseOrderItemFieldProvider Provider = DependencyService.Get<IPurchaseOrderItemFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> GetPurchaseOrderItemCellViewModels(this PurchaseOrderItem obj, int orderId, List<FieldVisibilitySettings> fieldVisibilitySettings, bool allowEditWithRights)
        {
            return Provider.GetCellViewModels(obj, orderId, fieldVisibilitySettings, allowEditWithRights);
        }
    }
}
