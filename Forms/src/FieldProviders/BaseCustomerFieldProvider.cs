/*
 * Builds the mobile property cells for a customer with sort orders 10 through 90, and supplies the
 * customer type cell used among them. GetCellViewModels opens a property session on the cell
 * provider for the customer's Id. It creates each cell in turn through the inherited
 * CreateStringField or through CreateCustomerTypeField, then resets the session, so all cell
 * creation must stay between those two calls. The name and customer type fields use fixed settings
 * marked required and shown on mobile. The remaining fields take the first visibility setting that
 * matches the Customer entity and the field name. CreateCustomerTypeField reads customer types
 * from the local SQLite database.
 */
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    /// <summary>
    /// Base class for CustomerFieldProvider, can be customized for forks 
    /// </summary>
    public class BaseCustomerFieldProvider : BaseEntityFieldProvider, ICustomerFieldProvider
    {
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModels(Customer obj,
            bool hasRightToEdit, List<FieldVisibilitySettings> visibilitySettings)
        {
            var retval = new List<IPropertyCellViewModel>();
            Providers.CellProvider.Instance.InitalizeForPropertySession(obj.Id, EntityType.Customer);

            // This method appends the result of every create call without checking visibility
            // itself.
            retval.Add(await CreateStringField<Customer>(new FieldVisibilitySettings {Required = true, ShowOnMobile = true},
                10, hasRightToEdit, nameof(obj.CustomerName), obj?.CustomerName, 100));

            // The customer type cell gets a freshly created settings object, so the visibility
            // list has no effect on it. Whether it is editable depends on hasRightToEdit and on
            // GetEditableOnMobile for this fresh object.
            retval.Add(await CreateCustomerTypeField(new FieldVisibilitySettings {Required = true, ShowOnMobile = true},
                20, hasRightToEdit, customerTypeId: obj?.CustomerTypeId));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.Address1)),
                30, hasRightToEdit, nameof(obj.Address1), obj?.Address1, 200));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.Address2)),
                40, hasRightToEdit, nameof(obj.Address2), obj?.Address2, 100));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.City)),
                50, hasRightToEdit, nameof(obj.City), obj?.City, 50));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.Region)),
                60, hasRightToEdit, nameof(obj.Region), obj?.Region, 50));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.PostalCode)),
                70, hasRightToEdit, nameof(obj.PostalCode), obj?.PostalCode, 50));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.Phone)),
                80, hasRightToEdit, nameof(obj.Phone), obj?.Phone, 30));

            retval.Add(await CreateStringField<Customer>(visibilitySettings.FirstOrDefault(x =>
                    x.EntityType == EntityType.Customer && x.FieldName == nameof(obj.Email)),
                90, hasRightToEdit, nameof(obj.Email), obj?.Email, 250));

            // Closes the session opened above. It runs only after every await has completed, so
            // all cells are created within one session.
            Providers.CellProvider.Instance.ResetPropertySession();

            return retval;
        }

        /// <summary>
        /// Offers a picker of all locally stored customer types when the user may edit and the
        /// settings allow editing on mobile; otherwise it shows the customer's type as read-only text.
        /// </summary>
        protected async Task<IPropertyCellViewModel> CreateCustomerTypeField(FieldVisibilitySettings fvs, int sortOrder,
            bool hasRightToEdit, bool defaultFVSShow = true, int? customerTypeId = null)
        {
            // Both conditions are needed for the picker. A user with the edit right still gets
            // read-only text when the settings do not allow editing on mobile.
            if (hasRightToEdit && fvs.GetEditableOnMobile())
            {
                // Loads every stored type, with no filter, as the picker's choices. An empty table
                // gives an empty list of choices.
                var customerTypes =
                    await ((SQLiteAsyncConnection)DM.CDB).QueryAsync<CustomerType>(
                        "SELECT Id, CodeNumber, Value FROM CustomerType");
                // The customer's type is selected, or else the first stored type. With neither the
                // default is null, and the last picker argument then evaluates true.
                var defaultCustomerId = customerTypeId ?? customerTypes.FirstOrDefault()?.Id;
                return Forms.ViewModels.CellBuilder.Build(fvs,
                    () => Providers.CellProvider.Instance.GetPicker("CustomerTypeId", defaultCustomerId, customerTypes,
                        false, false, false, LLR.Instance.CustomerType, null, () => !defaultCustomerId.HasValue), sortOrder);
            }
            else
            {
                // Read-only path shows the customer's type. Without one customerType is null.
                var customerType = await ((MobileSQLiteAsyncConnection)DM.CDB).FindWithQueryAsync<CustomerType>(
                    "SELECT Id, CodeNumber, Value FROM CustomerType WHERE Id = ?", customerTypeId);
                // The label comes from LLR.Instance.CustomerType. The value text is whatever
                // DisplayStringHelper produces for the found type, including when no type was
                // found.
                return Forms.ViewModels.CellBuilder.Build(fvs,
                    () => Providers.CellProvider.Instance.GetDisplayString("CustomerTypeId",
                        Forms.Helpers.DisplayStringHelper.Instance.GetDisplayString(customerType), LLR.Instance.CustomerType)
                    , sortOrder);
            }
        }
    }
}
