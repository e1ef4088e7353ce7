/*
 * Shows one order's inventory lines as a searchable list of cells, loaded from the local database
 * and sorted by a configurable field. Tapping a cell opens its detail page unless its data is
 * missing. The add action creates inventory on the order's first open segment. The appearing and
 * disappearing events call ToggleDeleteMessage, except around a picker screen. Pull to refresh
 * asks the sync controller to refresh cells with missing data and then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms.Helpers;
using Forms.Views;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class InventoryLineListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Starts as the id passed to the constructor. LoadData and ExecuteAddAction overwrite it
        /// with the Id of the order they load.
        /// </summary>
        private int _orderId;
        private int _segmentId;

        public InventoryLineListViewModel(int remoteOrderId)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            LocalizationKey = LLR.Instance.InventoryKey;
            Icon = ImagesHelper.Instance.PartMenu;

            // Adding requires the Add right on Inventory for the combined New and InProgress
            // states.
            AddEnabled = PermissionManager.Instance
                                          .HasRight<Inventory>(RightAction.Add, (RightState.New | RightState.InProgress));

            _orderId = remoteOrderId;
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_ConsumedInventoryList"))
            {
                // Defaults to descending. It is passed by ref so GetOrderLineSortField can change
                // both the field and the direction.
                var descending = true;
                var sortField = GetOrderLineSortField(SettingsAbstraction.Instance.IsVista ? "PromiseDate" : "CreatedDateTime",
                                                      ref descending);
                var sortByColumn = new SortColumn(sortField, descending);


                var order = await DM.CDB.GetByIdAsync<Order>(_orderId);
                _orderId = order.Id;

                // This fetch and the order fetch sit outside the try, so their exceptions reach
                // the caller instead of the alert.
                var orderLine = await DM.CDB.GetInventoryOrderLines(_orderId);

                try
                {
                    var consumedParts =
                        orderLine.OrderByHelper(sortByColumn);


                    var partCells = new List<EntityCellViewModel>();

                    foreach (var item in consumedParts)
                    {
                        // Each cell is awaited in turn, so the cells keep the sorted order.
                        partCells.Add(await Providers.CellProvider.Instance.GetPartCellViewModel(item, item.Inventory));
                    }

                    // Reset replaces the cells, then the current text search is reapplied to them.
                    Reset(partCells);
                    await this.PerformTextSearch();
                }
                catch (Exception ex)
                {
                    // Failures in sorting, cell building or searching show a generic load-failed
                    // alert and are not rethrown.
                    await FormsDialoger
                          .Instance
                          .DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
                }
            }
        }

        public override Task OnViewDisappearing()
        {
            // While a picker is showing, the page is not treated as left, so the delete message
            // and the base handling are skipped.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            // The returned task is not awaited, so the base handler runs without waiting for it.
            ToggleDeleteMessage(this, "InventoryDelete").ConfigureAwait(false);

            return base.OnViewDisappearing();
        }

        public override Task OnViewAppearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                // Clearing the flag on return from the picker lets the next appearance run
                // normally.
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            ToggleDeleteMessage(this, "InventoryDelete").ConfigureAwait(false);

            return base.OnViewAppearing();
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel e)
        {
            var ilcvm = e as EntityCellViewModel;

            if (ilcvm == null) return;

            // Cells with missing data cannot open their details.
            if (ilcvm.IsDataMissing)
            {
                await FormsDialoger
                      .Instance
                      .DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);

                return;
            }

            if (await CheckHasTapRight<Inventory>())
            {
                var detailvm = new InventoryLineViewModel(ilcvm.EntityId);

                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(detailvm));
            }
        }

        protected override async Task ExecuteAddAction()
        {
            var order = await DM.CDB.GetByIdAsync<Order>(_orderId);
            _orderId = order.Id;
            // New inventory goes on the first open segment; without one, an alert is shown and
            // nothing is added.
            var orderSegment = await order.GetFirstOpenOrderSegment();

            if (orderSegment == null)
            {
                await FormsDialoger.Instance.AlertNoOpenSegment();
                return;
            }

            await EntityCreator.AddInventoryOptions(orderSegment.Id);
        }

        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Cells with missing data are the ones the refresh targets.
                var unsynchronized = Source.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);
                // Only those entity ids are refreshed. With none, the refresh is finished at once.
                if (unsynchronized.Any())
                    await SyncDataController.Instance.RefreshInventoryLineList(unsynchronized.Select(x => x.EntityId).ToList(), true);
                else
                    SyncDataController.Instance.FinishPullToRefresh();
            }
            // The reset and reload run even when the refresh was not started.
            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }

        /// <summary>
        /// Each read of the property creates a new command.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);
    }
}
