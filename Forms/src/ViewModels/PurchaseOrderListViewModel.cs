/*
 * Lists the purchase orders that belong to one order and opens a purchase order page when a cell
 * is tapped. LoadData first replaces the order id with the translated id of the cached order, then
 * ExecuteSearchCommand runs a count query and a fetch query that share one filter, sets the
 * results label from the count and builds one cell per fetched row. Search text narrows both
 * queries token by token. Pull-to-refresh asks sync for the rows whose cells report missing data,
 * then reloads. Appearing and disappearing call ToggleDeleteMessage, except around the picker
 * screen.
 */
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.Controls;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, typeof(HeaderCellWithExtraText), 0, false, null, false, false, false, false, false, true, true)]
    public class PurchaseOrderListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Read once, when the view model is built; it caps the fetch query and appears in the
        /// results label text.
        /// </summary>
        readonly int MobilePickListDisplayLimit = SettingsAbstraction.Instance.MobilePickListDisplayLimit;

        public PurchaseOrderListViewModel(int orderId, bool isJobTypeWorkOrder)
            : base(DependencyManager.GetInfo(f => f.CreateCollectionPage<ICellViewModel>()), null)
        {
            LocalizationKey = LLR.Instance.PurchaseOrders;
            Icon = ImagesHelper.Instance.Shopping_Cart;
            this.orderId = orderId;

            // For a job-type work order on Vista, adding also needs the AllowPoCreateOnJobOrders
            // setting; in every other case only the Add right counts.
            AddEnabled = SettingsAbstraction.Instance.IsVista & isJobTypeWorkOrder
                             ? SettingsAbstraction.Instance.AllowPoCreateOnJobOrders &&
                               PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.Add, RightState.Any)
                             : PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.Add, RightState.Any);

            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// Set by the constructor but replaced in LoadData before any search, then interpolated
        /// into both queries and passed to EntityCreator.
        /// </summary>
        int orderId;

        string _resultsLabel;
        public string ResultsLabel
        {
            get => _resultsLabel;
            set => SetProperty(ref _resultsLabel, value, OnResultsLabelChanged);
        }

        /// <summary>
        /// An empty label also hides itself, so the view needs no separate visibility rule.
        /// </summary>
        private void OnResultsLabelChanged(string newValue)
            => ResultsLabelVisible = !string.IsNullOrEmpty(newValue);

        bool _resultsLabelVisible;
        public bool ResultsLabelVisible
        {
            get => _resultsLabelVisible;
            set => SetProperty(ref _resultsLabelVisible, value);
        }

        public override Task OnViewAppearing()
        {
            // The flag is cleared here, so only the first appearance after the picker skips
            // ToggleDeleteMessage and the base appearing logic.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            ToggleDeleteMessage(this, MessagingCenterHelper.PurchaseOrderDelete).ConfigureAwait(false);
            return base.OnViewAppearing();
        }

        public override Task OnViewDisappearing()
        {
            // The flag is left set so that the next OnViewAppearing can consume it when the picker
            // closes.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            ToggleDeleteMessage(this, MessagingCenterHelper.PurchaseOrderDelete).ConfigureAwait(false);
            return base.OnViewDisappearing();
        }

        public override async Task LoadData()
        {
            // Translated before searching, so both queries filter on the same id as the stored
            // rows.
            orderId = await DM.CDB.TranslateId(nameof(Order), ViewModelCache.Instance.OrderId);
            await ExecuteSearchCommand();
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel cvm)
        {
            if (!await this.CheckHasTapRight<PurchaseOrder>()) return;

            // Cells that are not EntityCellViewModel are ignored.
            if (!(cvm is EntityCellViewModel evm)) return;

            if (evm.IsDataMissing)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
                return;
            }

            // The cell's entity id is translated the same way as the order id before it is handed
            // to the detail page.
            var poId = await DM.CDB.TranslateId(nameof(PurchaseOrder), evm.EntityId);

            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(new PurchaseOrderViewModel(poId)));
        }

        protected override async Task ExecuteAddAction()
        {
            // The right is checked again when the add runs; the job-order setting that also gates
            // AddEnabled is not checked here.
            if (PermissionManager.Instance.HasRightAnyTarget<PurchaseOrder>(RightAction.Add, RightState.Any))
            {
                await EntityCreator.AddPurchaseOrder(orderId);
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.PermissionDeniedTitle, LLR.Instance.PermissionDeniedBody, LLR.Instance.Cancel);
            }
        }
                
        protected override Task PerformTextSearch()
            => ExecuteSearchCommand();

        protected override async Task ExecuteSearchCommand(CancellationToken token = default(CancellationToken))
        {
            // The count uses the same filter as the fetch but no LIMIT, so the label can report
            // more matches than are shown.
            UpdateResultsLabel(await CountPurchaseOrders());

            var pos = await SearchForPurchaseOrders();

            var cvms = new List<EntityCellViewModel>();
            foreach (var po in pos)
            {
                cvms.Add(await CellProvider.Instance.GetPurchaseOrderViewModels(po));
            }

            await ResetAsync(cvms);
        }

        /// <summary>
        /// The threshold of 100 is fixed and does not depend on the display limit. With no search
        /// text: 40 rows clears the label, 150 shows the limit message. With search text: 250 shows
        /// 250 and the limit; 1 uses the singular text; 0 and exactly 100 use the plural text.
        /// </summary>
        void UpdateResultsLabel(int count)
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                ResultsLabel = count < 100 ? string.Empty : string.Format(LLR.Instance.MobileShowingItems, MobilePickListDisplayLimit);
                return;
            }

            if (count > 100)
            {
                ResultsLabel = string.Format(LLR.Instance.MobileInventoryShowingLimitOfResults, count, MobilePickListDisplayLimit);
                return;
            }

            if (count == 1)
            {
                ResultsLabel = string.Format(LLR.Instance.MobileInventoryShowingResult, 1);
                return;
            }

            ResultsLabel = string.Format(LLR.Instance.MobileInventoryShowingResults, count);
        }

        async Task<List<PurchaseOrder>> SearchForPurchaseOrders()
        {
            // Vendor is joined only so the search section can match v.VendorName. Rows must belong
            // to this order and be either completed or created by the current user. Newest dates
            // come first, with Id breaking ties.
            string query = $@"SELECT po.* FROM {nameof(PurchaseOrder)} AS po
                            LEFT JOIN {nameof(Vendor)} AS v
                            ON po.{nameof(PurchaseOrder.VendorId)} = v.{nameof(Vendor.Id)}
                            WHERE {nameof(PurchaseOrder.OrderId)} = {orderId}
                            AND (po.{nameof(PurchaseOrder.Completed)} = 1 OR po.{nameof(PurchaseOrder.CreatedUserId)} = {MobileApp.CurrentApp.CurrentUserId})
                            {GetSearchQuerySection(SearchText)}
                            ORDER BY po.{nameof(PurchaseOrder.PurchaseOrderDate)} DESC, po.{nameof(PurchaseOrder.Id)}
                            LIMIT {MobilePickListDisplayLimit}";

            var pos = await DM.CDB.QueryAsync<PurchaseOrder>(query);

            // Vendor names come from a second query keyed on the non-null vendor ids; a purchase
            // order with no matching vendor gets a null Vendor.
            List<Vendor> vendors = await DM.CDB.QueryAsync<Vendor>("SELECT Id, VendorName FROM Vendor WHERE Id IN (" + string.Join(", ", pos.SelectWhere(x => x.VendorId, x => x != null)) + ")");

            foreach (var po in pos)
            {
                po.Vendor = vendors?.FirstOrDefault(x => x.Id == po.VendorId);
            }

            return pos;
        }

        protected Task<int> CountPurchaseOrders()
        {
            // This filter must stay in step with SearchForPurchaseOrders, or the label and the
            // list will disagree.
            string query = $@"SELECT COUNT(*) FROM {nameof(PurchaseOrder)} AS po
                            LEFT JOIN {nameof(Vendor)} AS v
                            ON po.{nameof(PurchaseOrder.VendorId)} = v.{nameof(Vendor.Id)}
                            WHERE po.{nameof(PurchaseOrder.OrderId)} = {orderId}
                            AND (po.{nameof(PurchaseOrder.Completed)} = 1 OR po.{nameof(PurchaseOrder.CreatedUserId)} = {MobileApp.CurrentApp.CurrentUserId})
                            {GetSearchQuerySection(SearchText)}";

            return DM.CDB.ExecuteScalarAsync<int>(query);
        }

        private static string GetSearchQuerySection(string searchText)
        {
            // Blank search text only removes deleted rows.
            if (string.IsNullOrWhiteSpace(searchText)) return "AND po.IsDeleted = 0 ";

            // Text is lower-cased, split on spaces, stripped of empty pieces and de-duplicated.
            // Each remaining token adds its own AND group, so "acme 12" keeps only rows where
            // "acme" and "12" each match the number or the vendor name.
            var searchTokens = searchText.ToLower().Split(' ').Where(x => !string.IsNullOrWhiteSpace(x)).Distinct();

            // Single quotes are doubled so that a token stays inside its SQL string literal. The
            // deleted-row filter is added whether or not there is search text.
            var section = "AND po.IsDeleted = 0 " + searchTokens
                            .Aggregate(string.Empty, (current, s) => current + $"AND (po.PurchaseOrderNumber LIKE '%{s.Replace("'", "''")}%' OR v.VendorName LIKE '%{s.Replace("'", "''")}%')");

            return section;
        }

        /// <summary>
        /// A new command is created every time the property is read.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);
        
        /// <summary>
        /// ResetPullToRefresh and LoadData run whether or not a refresh could be started.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default)
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Only cells that report missing data are sent to sync; with none, the refresh is
                // finished at once.
                var purchaseOrderIds = Source.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);

                if (purchaseOrderIds.Any())
                {
                    await SyncDataController.Instance.PurchaseOrderListScreenPullToRefresh(purchaseOrderIds.Select(x => x.EntityId).ToList(), true);
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }
    }
}
