using System.Collections.Generic;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Extension entry point that builds meter reading cells through the platform-registered field
    /// provider.
    /// </summary>
    public static class EquipmentMeterReadingCellViewModels
    {
        /// <summary>
        /// Resolved once, when the class is first used; if no provider is registered, every call
        /// fails.
        /// </summary>
        static readonly IEquipmentMeterReadingFieldProvider Provider = DependencyService.Get<IEquipmentMeterReadingFieldProvider>();

        /// <summary>
        /// This looks for all of the information property information on a EquipmentMeterReading and converts it into ViewModels
        /// for the UI.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="visibilitySettings">The FieldVisibilitySettings containing the configured fields for that entity.</param>
        public static IEnumerable<IPropertyCellViewModel> CellViewModels(this EquipmentMeterReading obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            return Provider.GetCellViewModels(obj, visibilitySettings);
        }
    }
}
