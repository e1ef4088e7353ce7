/*
 * Provides an extension method that forwards an equipment item, its isNew flag and the visibility
 * settings to the IEquipmentFieldProvider registered with the Xamarin.Forms DependencyService,
 * which is resolved once when the class initializes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class EquipmentCellViewModels
    {
        private static readonly IEquipmentFieldProvider Provider = DependencyService.Get<IEquipmentFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this Equipment obj, bool isNew,
            List<FieldVisibilitySettings> visibilitySettings)
        {
            return Provider.GetCellViewModels(obj, isNew, visibilitySettings);
        }
    }
}
