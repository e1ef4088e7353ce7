/*
 * Unlike most field providers, returns the property cells for an EquipmentMeterLocationReading
 * synchronously, with no Task.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;

namespace Forms.FieldProviders
{
    public interface IEquipmentMeterLocationReadingFieldProvider
    {
        IEnumerable<IPropertyCellViewModel> GetCellViewModels(EquipmentMeterLocationReading obj, List<FieldVisibilitySettings> visibilitySettings);
    }
}
