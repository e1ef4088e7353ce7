/*
 * Exposes a Customer extension that forwards to an ICustomerFieldProvider resolved once through
 * the dependency service; the caller decides the edit right and passes it along with the
 * visibility settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Forms.Providers;
using Forms.ViewModels;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    public static class CustomerCellViewModels
    {
        /// <summary>
        /// Resolved on first use of the class and shared by all calls.
        /// </summary>
        private static readonly ICustomerFieldProvider Provider = DependencyService.Get<ICustomerFieldProvider>();

        /// <summary>
        /// Returns suite of CellViewModels based on current object data and session preferences
        /// </summary>
        public static Task<IEnumerable<IPropertyCellViewModel>> CustCellViewModels(this Customer obj, bool hasRightToEdit, List<FieldVisibilitySettings> visibilitySettings) => Provider.GetCellViewModels(obj, hasRightToEdit, visibilitySettings);
    }
}
