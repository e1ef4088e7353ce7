/*
 * Lists the service techs whose EmployeeId matches the given user and logs in as the one picked.
 * Picking a tech other than the last one logged in asks for confirmation; on confirm the local
 * databases are deleted and the user, company and active tech rows read beforehand are written
 * into the new database, while cancel logs out instead. After that the tech and user ids are
 * recorded on the app and the web service, and then LoginHelper.LoginAsync runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Database;
using Common.Models.Generated;
using System.Linq;
using Common.WebService;
using Forms.Providers;
using Forms.Helpers;
using Common.Helpers;
using Common.Services;
using Common.Models;
using Common.Attributes;
using Forms.Views;
using Common.Factory;
using ViewModels.Infos;
using ViewModels;
using Pelravel.MobileServices;

namespace Forms.ViewModels {
    [ViewType(typeof(EntityListPage))]
    public class ServiceTechListViewModel : ListViewModel<ICellViewModel> {
        int _userId;
        int _companyId;
        /// <summary>
        /// Blocks SelectTech from starting a second selection while one is still running; it is
        /// cleared in the finally block.
        /// </summary>
        bool _isSelectingTech;

        public ServiceTechListViewModel(int userId, int companyId)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>())) {
            _userId = userId;
            _companyId = companyId;
            DisplayOrderHeader = false;

            SetTitle(LLR.Instance.SelectYourTechnician);
        }

        public ServiceTechListViewModel(int userId, int companyId, IEnumerable<ServiceTech> techs)
            : this(userId, companyId) {
        }

        protected override Task OnBaseViewModelSelected(ICellViewModel o) {
            var serviceTechCellViewModel = o as EntityCellViewModel;
            if (serviceTechCellViewModel == null) {
                return Task.CompletedTask;
            }

            return SelectTech(serviceTechCellViewModel.EntityId);
        }
                
        private async Task SelectTech(int techId) {
            if (_isSelectingTech) {
                return;
            }
            _isSelectingTech = true;
            try {

            // Runs only when a tech id above -1 is stored and it differs from the chosen one.
            if (AppSettings.LastLoggedInTechId > -1 && AppSettings.LastLoggedInTechId != techId) {
                if (!CrossFileStorage.Current.Initialized) {
                    MobileApp.CurrentApp.PerformInitalizeForFileStorage();
                }

                // These rows are read before the databases are deleted, so they stay in memory and
                // can be inserted afterwards.
                var user = await DM.CDB.FindAsync<Common.Models.Generated.User>(_userId);
                var company = await DM.CDB.FindAsync<Common.Models.Generated.Company>(_companyId);
                var techs = await DM.CDB.Table<ServiceTech>().Where(x => !x.IsDeleted && x.IsActive == true).ToListAsync();

                if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileLoginDifferentUserMessage, LLR.Instance.Ok, LLR.Instance.Cancel)) {
                    DatabaseHelper.Instance.Dispose();
                    await DM.DeleteDatabases(AppSettings.DatabaseFileName);
                } else {
                    // Cancelling logs out and returns without switching to the chosen tech.
                    await LoginHelper.LogoutAsync(null);
                    _isSelectingTech = false;

                    return;
                }
                //Copy current data for new database
                await DM.CDB.InsertAllAsync(techs, true);
                await DM.CDB.InsertAsync(user);
                await DM.CDB.InsertAsync(company);
            }

            MobileApp.CurrentApp.CurrentTechId = techId;

            RENTADEXService.Instance.LoggedInTechId = techId;
            RENTADEXService.Instance.LoggedInUserId = _userId;
            RENTADEXService.Instance.DeveloperModeIsEnabled = AppSettings.DisplayAdditionalSettingsOptions;
            await LoginHelper.LoginAsync(AppSettings, _companyId);
            } finally {
                _isSelectingTech = false;
            }
        }

        public override async Task LoadData() {
            var items = await DM.CDB.Table<ServiceTech>().Where(t => t.EmployeeId == _userId).ToListAsync();

            // Rebuilds the list from the query result, then runs the text search over the new
            // items.
            Reset(items.Select(x => CellProvider.Instance.GetServiceTechCellViewModel(x)));
            await PerformTextSearch();
        }

        public override Task OnViewAppearing() {
            // Coming back from a picker screen clears the flag and skips initialization.
            if (MobileApp.CurrentApp.IsPickerScreenShowing) {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            // Initialize runs only on the first appearance; later appearances complete at once.
            if (Initialized) {
                return Task.FromResult(true);
            }

            return Initialize();
        }
    }
}
