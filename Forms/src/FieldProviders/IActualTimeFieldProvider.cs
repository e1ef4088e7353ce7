using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Builds the property rows for a labour time and for a technician's labour line.
    /// </summary>
    public interface IActualTimeFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(ActualTime obj, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
        Task<IEnumerable<IPropertyCellViewModel>> GetTechLineCellViewModels(OrderLine line, int orderId, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights);
    }
}
