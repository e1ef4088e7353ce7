/*
 * Lists the user's companies other than the current one and lets the user switch to one of them.
 * Both list view models share a load path: check that API requests can be sent, fetch the
 * companies from the web service, drop the current company, and turn the rest into cells through
 * the cell provider. The two differ in when an empty list is checked and in what happens after a
 * cell is chosen. Switching runs three guards (connectivity, no sync running, user confirmation),
 * then stops periodic services before handing the company to the login helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Helpers;
using Common.Models;
using Common.Sync;
using Common.WebService;
using Forms.Helpers;
using Forms.Providers;
using ViewModels;

namespace Forms.ViewModels
{
    public class CompanySelectCellViewModel : EntityCellViewModel
    {
        public CompanySelectCellViewModel(UserCompany company, IAppSettings appSettings) : base(
            DependencyManager.GetInfo((x) => x.CreateCell()), company.Id, appSettings)
        {
            Company = company;

            SetTitle(Company.Name);
            // Shows the last login converted to local time, or "-" when the company has no
            // last-login value.
            Subtitle = string.Format(LLR.Instance.LastLoggedIn, company.LastLoggedIn?.ToLocalTime().ToString() ?? "-");
            Icon = ImagesHelper.Instance.Company;;
        }

        public UserCompany Company { get; set; }
    }

    [ViewType(typeof(Forms.Views.LoadableEntityListPage))]
    public class CompanySelectViewModel : PickListViewModel<UserCompany, CompanySelectCellViewModel>
    {
        /// <summary>
        /// The base gets a test that treats a null cell as not added, and a projection from a cell
        /// back to its company.
        /// </summary>
        public CompanySelectViewModel() : base((cvm) => cvm?.IsAdded ?? false, (cvm) => cvm.Company)
        {
            DisplayOrderHeader = false;
            SetTitle(LLR.Instance.SelectCompany);
        }

        public override async Task LoadData()
        {
            if (!ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.UnableToFindCompaniesInternetError, LLR.Instance.Ok);
                // When offline, the method returns before Reset, so the list keeps whatever it
                // already showed.
                return;
            }

            List<UserCompany> companies = await RENTADEXService.Instance.GetUserCompanies();
            // This check runs before the current company is removed, so a user whose only company
            // is the current one still reaches Reset with an empty list.
            if (companies.Count == 0)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.NoCompaniesAssociatedToUser, LLR.Instance.Ok);
                // Leaves the page without animation, because there is nothing to pick.
                await FormsNavigator.Instance.PopPageAsync(false);
                return;
            }

            var selectedComp = companies.FirstOrDefault((uc) => uc.Id == MobileApp.CurrentApp.CurrentCompanyId);
            // When no company matches the current id, selectedComp is null and Remove finds
            // nothing to remove.
            companies.Remove(selectedComp);

            // Cast throws if the provider returns any cell type other than
            // CompanySelectCellViewModel.
            var cvms = companies.Select((c) => CellProvider.Instance.GetUserCompanyCellViewModel(c)).Cast<CompanySelectCellViewModel>();
            Reset(cvms);
        }
    }

    [ViewType(typeof(Forms.Views.LoadableEntityListPage))]
    public class SwitchCompanyViewModel : ListViewModel<ICellViewModel>
    {
        public SwitchCompanyViewModel() : base(DependencyManager.GetInfo((x) => x.CreateCollectionPage<ICellViewModel>()))
        {
            DisplayOrderHeader = false;
            SetTitle(LLR.Instance.SwitchCompany);
        }

        public override async Task LoadData()
        {
            if (!ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.UnableToFindCompaniesInternetError, LLR.Instance.Ok);
                return;
            }

            List<UserCompany> companies = await RENTADEXService.Instance.GetUserCompanies();
            var selectedComp = companies.FirstOrDefault((uc) => uc.Id == MobileApp.CurrentApp.CurrentCompanyId);
            companies.Remove(selectedComp);
            // Unlike the picker, emptiness is checked after the current company is removed. For
            // example, a user with only the current company ends with a count of 0 and sees the
            // "no other companies" warning.
            if (companies.Count == 0)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.NoOtherCompaniesAssociatedToUser, LLR.Instance.Ok);
                return;
            }
            var cvms = companies.Select((c) => CellProvider.Instance.GetUserCompanyCellViewModel(c));;
            Reset(cvms);
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel cvm)
        {
            UserCompany company = null;
            // Only company cells carry a company; any other selected cell leaves company null and
            // is ignored.
            if (cvm is CompanySelectCellViewModel cscvm)
            {
                company = cscvm.Company;
            }

            if (company == null) return;

            if (!ConnectivityHelper.Instance.CanSendAPIRequests)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileNoInternet, LLR.Instance.UnableToFindCompaniesInternetError, LLR.Instance.Ok);
                return;
            }

            // Both sync engines are checked, since either may be running, regardless of which one
            // the settings select.
            if (MainSync.Instance.SyncRunning || SyncDataController.Instance.SyncRunning)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.WaitForSyncBeforeCompanySwitchWarning, LLR.Instance.Ok);
                return;
            }

            if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.SwitchCompanyWarning, LLR.Instance.Yes, LLR.Instance.No))
            {
                IsLoading = true;
                // Periodic services are stopped before the switch, so they do not keep running
                // against the previous company.
                await MobileApp.CurrentApp.StopPeriodicServices();
                await LoginHelper.SwitchCompany(company, AppSettings);
                IsLoading = false;
            }
        }
    }
}
