/*
 * Gives order lines an extension method that builds their inventory cells through the
 * IInventoryFieldProvider resolved from the Xamarin.Forms dependency service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models.Generated;
using ViewModels;

namespace Forms.FieldProviders
{
    public static class InventoryCellViewModels
    {
        private static readonly IInventoryFieldProvider Provider =
            Xamarin.Forms.DependencyService.Get<IInventoryFieldProvider>();

        /// <summary>
        /// Forwards all arguments to the resolved provider unchanged.
        /// </summary>
        public static Task<IEnumerable<IPropertyCellViewModel>> InventoryLineCellViewModels(this OrderLine obj,
            int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights)
        {
            return Provider.GetCellViewModels(obj, orderId, visibilitySettings, allowEditWithRights);
        }

      }
}
