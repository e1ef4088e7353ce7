/*
 * Asynchronously builds property cells for a RepairItem from it and an order id, with no
 * visibility settings.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IRepairItemFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(RepairItem obj, int orderId);
    }
}
