using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Builds the property rows for an appointment, with or without its order's fields.
    /// </summary>
    public interface IAppointmentFieldProvider
    {
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModelsWithOrder(Appointment obj, List<FieldVisibilitySettings> visibilitySettings);
        Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModelsWithoutOrder(Appointment obj, List<FieldVisibilitySettings> visibilitySettings);
    }
}
