/*
 * Lists the other orders in an order's history, newest first, and opens a detail page when a
 * tappable history cell is selected. LoadData initializes the repository once, keeps its orders
 * except the one matching _orderId, and rebuilds the cells on each call. Pull-to-refresh syncs the
 * order history for the order's site, marks the repository dirty, and then reloads the list
 * whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Database.Repositories;
using Common.Factory;
using Common.Helpers;
using Common.Models.Generated;
using Common.Sync;
using Forms;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, null, 1, false, null, false, false, true, false, false, true, true)]
    public class OrderHistoryListViewModel : ListViewModel<ICellViewModel>
    {
        private IOrderHistoryListRepository _repository;

        private int _orderId;

        private List<Order> historicalOrders;

        public OrderHistoryListViewModel(int orderId)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            LocalizationKey = LLR.Instance.MobileHistoryHeaderKey;
            Icon = ImagesHelper.Instance.Note;
            _repository = _repository ?? new OrderHistoryListRepository();
            RefreshEnabled = AppSettings.UseNewSync;
            _orderId = orderId;
        }

        public async override Task LoadData()
        {

            using (CrossAnalytics.Current.TrackTime("LoadData_HistoryList"))
            {
                // The repository is initialized with ViewModelCache.Instance.OrderId rather than
                // _orderId. historicalOrders is assigned only inside this branch, so on calls
                // where the repository is already initialized the previous list is reused.
                if (!_repository.IsInitialized)
                {
                    await _repository.Initialize(ViewModelCache.Instance.OrderId);
                    historicalOrders = _repository.Orders?.Where(order => !(order.Id == _orderId)).ToList();
                }
                    

                List<EntityCellViewModel> models = new List<EntityCellViewModel>();
                // When the list is null or empty, Reset receives an empty list and any previous
                // cells are cleared.
                if (historicalOrders?.Any() ?? false)
                {
                    foreach (var order in historicalOrders.OrderByDescending(x => x.OrderDate))
                    {
                        models.Add(CellProvider.Instance.GetHistoryCellViewModel(order));
                    }
                }

                Reset(models);
            }
        }

        protected async override Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Entity cells marked as not tappable are ignored, and any cell other than an
            // OrderHistoryCellViewModel opens nothing.
            if (o is EntityCellViewModel vmEntity && !vmEntity.CanTap)
                return;

            if (!(o is OrderHistoryCellViewModel vm))
                return;

            OrderHistoryViewModel viewModel = new OrderHistoryViewModel(vm._order);

            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(viewModel));
        }

        /// <summary>
        /// Each read of this property creates a new command wrapping PullToRefresh.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(CancellationToken token = default(CancellationToken))
        {
            try
            {
                // The sync body runs only when InitiatePullToRefresh returns true. Either way, the
                // outer finally resets the pull-to-refresh state and reloads the list.
                if (await SyncHelper.InitiatePullToRefresh(this))
                {
                    try
                    {
                        var sd = await DM.CDB.GetByIdAsync<Order>(_orderId);
                        // If the fetched order has no SiteId, .Value throws. In that case
                        // FinishPullToRefresh still runs and Dirty is skipped, and the outer
                        // finally still resets and reloads before the exception propagates.
                        await SyncDataController.Instance.GetAndSaveOrderHistorySerialized(sd.SiteId.Value, token);
                    }
                    finally
                    {
                        SyncDataController.Instance.FinishPullToRefresh();
                    }

                    // Dirty is reached only after a sync attempt that did not throw, so the
                    // subsequent LoadData works from a repository marked for refresh.
                    _repository.Dirty();
                }
            }
            finally
            {
                SyncHelper.ResetPullToRefresh(this);
                await LoadData();
            }
        }

    }
}
