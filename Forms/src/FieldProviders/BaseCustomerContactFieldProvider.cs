/*
 * Builds the list of mobile property cells for a customer contact, based on view and edit
 * permissions and on per-field visibility settings. BaseCustomerContactFieldProvider is the
 * overridable implementation. CustomerContactCellViewModels is an extension entry point that
 * forwards to whichever ICustomerContactFieldProvider is registered with the Xamarin.Forms
 * DependencyService. Before building any cells, the provider opens a property session on the cell
 * provider for the contact's Id, then adds up to six cells with sort orders 10 through 60.
 */
using Common.Models;
using Common.Models.Generated;
using ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Helpers;
using Xamarin.Forms;
using Common;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Base class for CustomerContactFieldProvider, can be customized for forks
    /// </summary>
    public class BaseCustomerContactFieldProvider : ICustomerContactFieldProvider
    {
        /// <summary>
        /// Without the view right, the result is an empty list and no property session is started.
        /// Each cell gets its value from a lambda that captures the contact, so the property is
        /// read when the cell invokes it, not when the list is built.
        /// </summary>
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(CustomerContact contact, List<FieldVisibilitySettings> visibilitySettings)
        {
            var retVal = new List<IPropertyCellViewModel>();

            if (!PermissionManager.Instance.HasRight<CustomerContact>(RightAction.View))
                return retVal;

            Providers.CellProvider.Instance.InitalizeForPropertySession(contact.Id, EntityType.CustomerContact);
            // Editing is allowed with the plain Edit right, or with Edit at RightState.Any but
            // only when the contact's Id is negative. For example, with only the Any-state right,
            // Id -3 gives true and Id 12 gives false.
            var rightToEdit = PermissionManager.Instance.HasRight<CustomerContact>(RightAction.Edit) ||
                PermissionManager.Instance.HasRight<CustomerContact>(RightAction.Edit, RightState.Any) && contact.Id < 0;

            // Settings are matched on both entity type and field name, and the first match is
            // used. A field is added only when GetShowOnMobile is true for that match, so a
            // skipped field leaves a gap in the 10-step sort order.
            var fvsFirstName = visibilitySettings.FirstOrDefault(x => x.EntityType == EntityType.CustomerContact && x.FieldName == nameof(contact.FirstName));
            if (fvsFirstName.GetShowOnMobile())
                retVal.Add(Forms.ViewModels.CellBuilder.Build(fvsFirstName, () => Providers.CellProvider.Instance.GetDisplayString("FirstName", contact.FirstName), 10, null, false, isEditable: rightToEdit));

            var fvsLastName = visibilitySettings.FirstOrDefault(x => x.EntityType == EntityType.CustomerContact && x.FieldName == nameof(contact.LastName));
            if (fvsLastName.GetShowOnMobile())
                retVal.Add(Forms.ViewModels.CellBuilder.Build(fvsLastName, () => Providers.CellProvider.Instance.GetDisplayString("LastName", contact.LastName), 20, null, false, isEditable: rightToEdit));

            var fvsTitle = visibilitySettings.FirstOrDefault(x => x.EntityType == EntityType.CustomerContact && x.FieldName == nameof(contact.Title));
            if (fvsTitle.GetShowOnMobile())
                retVal.Add(Forms.ViewModels.CellBuilder.Build(fvsTitle, () => Providers.CellProvider.Instance.GetDisplayString("Title", contact.Title), 30, null, false, isEditable: rightToEdit));

            var fvsPhone = visibilitySettings.FirstOrDefault(x => x.EntityType == EntityType.CustomerContact && x.FieldName == nameof(contact.Phone));
            if (fvsPhone.GetShowOnMobile())
                retVal.Add(Forms.ViewModels.CellBuilder.Build(fvsPhone, () => Providers.CellProvider.Instance.GetDisplayString("Phone", contact.Phone), 40, null, false, isEditable: rightToEdit));

            var fvsExt = visibilitySettings.FirstOrDefault(x => x.EntityType == EntityType.CustomerContact && x.FieldName == nameof(contact.Ext));
            if (fvsExt.GetShowOnMobile())
                retVal.Add(Forms.ViewModels.CellBuilder.Build(fvsExt, () => Providers.CellProvider.Instance.GetDisplayString("Ext", contact.Ext), 50, null, false, isEditable: rightToEdit));

            var fvsEmail = visibilitySettings.FirstOrDefault(x => x.EntityType == EntityType.CustomerContact && x.FieldName == nameof(contact.Email));
            if (fvsEmail.GetShowOnMobile())
                retVal.Add(Forms.ViewModels.CellBuilder.Build(fvsEmail, () => Providers.CellProvider.Instance.GetDisplayString("Email", contact.Email), 60, null, false, isEditable: rightToEdit));

            return retVal;
        }  
    }

    public static class CustomerContactCellViewModels
    {
        /// <summary>
        /// Resolved once, when the static class is initialized, and shared by every later call.
        /// </summary>
        private static readonly ICustomerContactFieldProvider Provider = DependencyService.Get<ICustomerContactFieldProvider>();

        public static Task<IEnumerable<IPropertyCellViewModel>> ContactCellViewModels(this CustomerContact contact,
            List<FieldVisibilitySettings> visibilitySettings)
        {
            return Provider.GetCellViewModels(contact, visibilitySettings);
        }
    }
}
