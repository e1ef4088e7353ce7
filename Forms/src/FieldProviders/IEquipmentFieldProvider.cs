/*
 * Asynchronously yields property cells for an Equipment; called with equipment alone, isNew is
 * false and visibility settings null.
 */
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public interface IEquipmentFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Equipment equipment, bool isNew = false, List<FieldVisibilitySettings> visibilitySettings = null);
    }
}
