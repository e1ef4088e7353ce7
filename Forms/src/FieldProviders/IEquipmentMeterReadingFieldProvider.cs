/*
 * Returns property cell view models for an EquipmentMeterReading and visibility settings
 * synchronously, not wrapped in a Task.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;

namespace Forms.FieldProviders
{
    public interface IEquipmentMeterReadingFieldProvider
    {
        IEnumerable<IPropertyCellViewModel> GetCellViewModels(EquipmentMeterReading obj, List<FieldVisibilitySettings> visibilitySettings);
    }
}
