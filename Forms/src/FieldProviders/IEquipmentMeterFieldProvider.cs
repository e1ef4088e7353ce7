/*
 * Asynchronously produces property cell view models for an EquipmentMeter from it and a list of
 * visibility settings.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IEquipmentMeterFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(EquipmentMeter obj, List<FieldVisibilitySettings> visibilitySettings);
    }
}
