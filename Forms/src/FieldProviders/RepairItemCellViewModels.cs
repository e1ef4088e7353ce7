/*
 * Adds a CellViewModels extension on RepairItem. It forwards to the IRepairItemFieldProvider
 * resolved once from DependencyService and stored in a static field.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Common.Helpers;
using ViewModels;
using Common.Models.Generated;

namespace Forms.FieldProviders
{
    public static class RepairItemCellViewModels
    {
        private static readonly IRepairItemFieldProvider Provider = DependencyService.Get<IRepairItemFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this RepairItem obj, int orderId)
        {
            return Provider.GetCellViewModels(obj, orderId);
        }
    }
}
