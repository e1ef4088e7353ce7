/*
 * Provides extension methods on ActualTime and OrderLine that pass their arguments unchanged to an
 * IActualTimeFieldProvider, which is resolved from the Xamarin.Forms DependencyService, to build
 * property cell view models.
 */
using Common.Helpers;
using Common.Models.Generated;
using System.Collections.Generic;
using Xamarin.Forms;
using ViewModels;
using System.Threading.Tasks;

namespace Forms.FieldProviders
{
    public static class ActualTimeCellViewModels
    {
        /// <summary>
        /// This is resolved once, when the class is first used, so an implementation must be
        /// registered with DependencyService before either extension is called.
        /// </summary>
        private static readonly IActualTimeFieldProvider Provider = DependencyService.Get<IActualTimeFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(
            this ActualTime obj,
            int orderId,
            List<FieldVisibilitySettings> visibilitySettings,
            bool allowEditWithRights)
            => Provider.GetCellViewModels(obj, orderId, visibilitySettings, allowEditWithRights);

        public static Task<IEnumerable<IPropertyCellViewModel>> GetTechLineCellViewModels(
            this OrderLine line,
            int orderId,
            List<FieldVisibilitySettings> visibilitySettings,
            bool allowEditWithRights)
            => Provider.GetTechLineCellViewModels(line, orderId, visibilitySettings, allowEditWithRights);

    }
}
