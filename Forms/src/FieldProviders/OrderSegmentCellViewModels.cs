/*
 * Adds an OrderSegment extension that builds cell view models by forwarding to the
 * IOrderSegmentFieldProvider that Xamarin.Forms' DependencyService resolves.
 */
using Common.Models.Generated;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ViewModels;

namespace Forms.FieldProviders
{
    public static class OrderSegmentCellViewModels
    {
        /// <summary>
        /// Resolved once, when the class is initialized, and shared by every call.
        /// </summary>
        private static readonly IOrderSegmentFieldProvider Provider = DependencyService.Get<IOrderSegmentFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this OrderSegment obj, List<FieldVisibilitySettings> visibilitySettings, bool allowEditWithRights) => Provider.GetCellViewModels(obj, visibilitySettings, allowEditWithRights);
    }
}
