/*
 * Drives the page for completing a new customer whose database row already exists. LoadData reads
 * the customer and its bill-to site, makes fields shown on mobile required, builds the property
 * cells and shows them. CreateCustomerCommand checks that every cell is valid, reloads the
 * customer, attaches a tax code, copies the name into SortName, saves, and pops the page.
 * Cancelling instead deletes the bill-to ship-to, the bill-to site and the customer. LoadData has
 * to run before either action, because both rely on the cells or the customer it loads.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using Common.Attributes;
using Common.Factory;
using Common.Helpers;
using Common.Database;
using Common.Extensions;
using Common.Models.Generated;
using Forms.Views;
using Forms.Helpers;
using Forms.FieldProviders;
using System.Collections.Generic;

namespace Forms.ViewModels
{
    

    [ViewType(typeof(NewCustomerPage))]
    public class CustomerViewModel : ListViewModel<global::ViewModels.ICellViewModel>
    {
        private Customer _customer;
        private int _customerId;


        public CustomerViewModel(int customerId) : base(
            DependencyManager.GetInfo<global::ViewModels.Infos.CollectionPageInfo<global::ViewModels.ICellViewModel>>((Common.Factory.IInfoFactory x) => x.CreateCollectionPage<global::ViewModels.ICellViewModel>(null)), null)
        {
            this.SearchEnabled = false;
            _customerId = customerId;
            DisplayOrderHeader = false;

            // Cancel is routed to CancelCustomerCreation, so leaving the page removes the records
            // this page was filling in.
            CancelActionWithToken = CancelCustomerCreation;
        }

        /// <summary>
        /// Only the id is kept; the customer is read fresh from the database in LoadData.
        /// </summary>
        public CustomerViewModel(Customer customer) : this(customer.Id) { }

        
        private IEnumerable<IPropertyCellViewModel> CellViewModels { get; set; }


        public override async Task LoadData()
        {
            await RefreshCustomerInfo();

            var fields = await _customer.GetFieldVisibilitySettingsForModel();
            foreach(var f in fields)
            {
                // A field for which GetShowOnMobile(true) is true becomes required. Every other
                // field keeps its own Required value.
                f.Required = f.GetShowOnMobile(true) ? true : f.Required;
            }

            // The cells are built from the loaded customer, the result of the add-right check, and
            // the fields adjusted above.
            CellViewModels = await CustomerCellViewModels.CustCellViewModels(_customer, PermissionManager.Instance.HasRight<Customer>(RightAction.Add, Common.Helpers.RightState.InProgress), fields);

            Reset(CellViewModels);
        }

        private async Task RefreshCustomerInfo()
        {
            _customer = await DM.CDB.GetByIdAsync<Customer>(_customerId);

            // The bill-to site is attached to the customer because cancellation reads its ShipToId
            // through _customer.BillTo.
            var billTo = await DM.CDB.GetByIdAsync<Site>(_customer.BillToId);
            _customer.BillTo = billTo;
        }

        private async Task CreateCustomerAsync(CancellationToken token = default)
        {
            // If any cell is invalid, an alert is shown and nothing is saved or navigated.
            if (CellViewModels.Any(cvm => !cvm.IsValid))
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileGeneralError, LLR.Instance.MobileCompleteAllFieldsError, LLR.Instance.Cancel);
                return;
            }

            // The customer is reloaded so that the tax code and SortName are applied to the row as
            // it is stored now.
            await RefreshCustomerInfo();

            await AssociateTaxCode();

            _customer.SortName = _customer.CustomerName;

            await DM.CDB.UpdateAsync(_customer);

            await FormsNavigator.Instance.PopAsync();
        }

        private async Task CancelCustomerCreation(CancellationToken token = default)
        {
            // The records are deleted in this order: the bill-to ship-to, then the bill-to site,
            // then the customer itself, before the page is popped without animation.
            await DM.CDB.DeleteAsync<ShipTo>(_customer.BillTo.ShipToId);

            await DM.CDB.DeleteAsync<Site>(_customer.BillToId);

            await DM.CDB.DeleteAsync<Customer>(_customer.Id);

            await FormsNavigator.Instance.PopPageAsync(false);
        }

        private async Task AssociateTaxCode()
        {
            // The first tax code whose State equals the customer's Region is used. If none
            // matches, the first row of the whole TaxCode table is taken instead.
            var taxCode = await DM.CDB.FindWithQueryAsync<TaxCode>("SELECT * FROM TaxCode WHERE State = ?", _customer.Region);
            if (taxCode == null)
            {
                taxCode = await DM.CDB.FindWithQueryAsync<TaxCode>("SELECT * FROM TaxCode");
            }
            await EntityCreator.AssociateTaxCodeWithCustomer(taxCode, _customer);
        }

        private System.Windows.Input.ICommand _createCustomerCommand;
        public System.Windows.Input.ICommand CreateCustomerCommand
        {
            get
            {
                // The command is created once on first access and reused after that.
                return _createCustomerCommand ?? (_createCustomerCommand = new AsyncRelayCommand(CreateCustomerAsync));
            }
        }

    }
}
