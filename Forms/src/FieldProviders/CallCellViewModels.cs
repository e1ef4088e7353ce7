/*
 * Adds a Call extension that returns a call's property cell view models by delegating to the
 * ICallFieldProvider registered with Xamarin.Forms' DependencyService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Models.Generated;
using ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class CallCellViewModels
    {
        /// <summary>
        /// Resolved once when the class is first used, then shared by every call.
        /// </summary>
        static readonly ICallFieldProvider Provider = DependencyService.Get<ICallFieldProvider>();

        public static async Task<IEnumerable<IPropertyCellViewModel>> CellViewModels(this Call obj,
            List<FieldVisibilitySettings> fvs)
        {
            return await Provider.GetCellViewModels(obj, fvs);
        }
    }
}
