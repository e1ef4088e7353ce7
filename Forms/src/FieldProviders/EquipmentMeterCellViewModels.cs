using System.Collections.Generic;
using System.Threading.Tasks;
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
    /// Extension entry point that builds meter cells through the platform-registered field
    /// provider.
    /// </summary>
    public static class EquipmentMeterCellViewModels
    {
        /// <summary>
        /// Resolved once, when the class is first used; if no implementation is registered,
        /// Provider is null and every call fails.
        /// </summary>
        static readonly IEquipmentMeterFieldProvider Provider = DependencyService.Get<IEquipmentMeterFieldProvider>();

        /// <summary>
        /// This looks for all of the information property information on an EquipmentMeter and converts it into ViewModels
        /// for the UI.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="visibilitySettings">The FieldVisibilitySettings containing the configured fields for that entity.</param>
        public static async Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this EquipmentMeter obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            return await Provider.GetCellViewModels(obj, visibilitySettings);
        }
    }
}
