/*
 * Shows the resource order lines of one order as a sorted, searchable list and handles adding,
 * opening and pull-to-refresh for them. LoadData fetches the lines for the stored order id, sorts
 * them, turns each into a cell and replaces the list. Adding goes to the order's first open
 * segment. Tapping a cell pushes a ResourceLineViewModel detail page. Pull-to-refresh syncs the
 * entities whose cells lack data and then reloads. Appearing and disappearing toggle the
 * "ResourceDelete" message, except around a picker screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelravel.MobileServices.Abstractions;
using Common.Helpers;
using static Common.Database.DM;
using Common.Sync;
using Forms.Extensions;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using ViewModels;
using ViewModels.Infos;
using Pelravel.Localization.Interfaces;
using Common.Factory;
using Common.Attributes;
using Common.Models.Generated;
using Common.Models;
using Common.Extensions;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), null, null, 1, false, null, false, false, true, false, false, true, true)]
    internal class ResourceLineListViewModel : ListViewModel<ICellViewModel>
    {
        private int _orderId;

        /// <summary>
        /// The order id is kept for every later LoadData. Adding depends on the Resource add right,
        /// and refresh is only offered when the new sync is in use.
        /// </summary>
        public ResourceLineListViewModel(int orderId) : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()), null)
        {
            _orderId = orderId;
            LocalizationKey = LLR.Instance.Resources;
            Icon = ImagesHelper.Instance.PartMenu;
            AddEnabled = PermissionManager.Instance.HasRight<Common.Models.Generated.Resource>(RightAction.Add, (RightState.New | RightState.InProgress) | (RightState.New | RightState.InProgress) | RightState.Completed);
            RefreshEnabled = AppSettings.UseNewSync;
        }

        public override async Task LoadData()
        {
            try
            {
                var ascending = true;
                // The default field is PromiseDate on Vista and CreatedDateTime otherwise. Because
                // ascending is passed by ref, the helper can change both the field and the
                // direction.
                var fieldName = GetOrderLineSortField(SettingsAbstraction.Instance.IsVista ? nameof(OrderLine.PromiseDate) : nameof(OrderLine.CreatedDateTime), ref ascending);

                // Items
                var sortByColumn = new Common.Extensions.SortColumn(fieldName, ascending);
                var orderLines = await CDB.GetResourceOrderLines(_orderId);
                var orderedLines = new List<EntityCellViewModel>();

                // Each cell is awaited in turn, so orderedLines keeps the sorted order.
                foreach (var orderLine in orderLines.OrderByHelper(sortByColumn).AsEnumerable())
                    orderedLines.Add(await CellProvider.Instance.GetResourceLineCellViewModel(orderLine));

                // The list is replaced first, and then the text search runs again over the new
                // items.
                Reset(orderedLines);
                await PerformTextSearch();
            }
            catch (Exception)
            {
                // Any failure while loading or building cells ends here with a generic alert. The
                // list is not reset.
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, LLR.Instance.Ok);
            }
        }

        public override Task OnViewDisappearing()
        {
            // While a picker screen is showing, the delete message is left as it is and base
            // handling is skipped.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
                return Task.CompletedTask;

            this.ToggleDeleteMessage<ResourceLineListViewModel>(this, "ResourceDelete").ConfigureAwait(false);
            return base.OnViewDisappearing();
        }

        public override Task OnViewAppearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                // The picker flag is cleared here, on return from the picker, so the next appear
                // or disappear is handled normally.
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            this.ToggleDeleteMessage<ResourceLineListViewModel>(this, "ResourceDelete", IsPageActive).ConfigureAwait(false);
            return base.OnViewAppearing();
        }

        protected override async Task ExecuteAddAction()
        {
            // New resources always go into the first open segment. With none, the user is alerted
            // and nothing is created.
            var segment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();

            if(segment == null)
            {
                await FormsDialoger.Instance.AlertNoOpenSegment();
                return;
            }

            await EntityCreator.AddResource(segment.Id);
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Only entity cells can be opened, and cells flagged as missing data show an alert
            // instead.
            var cell = o as EntityCellViewModel;

            if (cell == null)
                return;

            if (cell.IsDataMissing)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
                return;
            }

            // Navigation happens only when the user has the tap right for Resource.
            if (await CheckHasTapRight<Common.Models.Generated.Resource>())
            {
                var vm = new ResourceLineViewModel(cell.EntityId);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(vm));
            }
        }

        /// <summary>
        /// A new command is created each time the property is read.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        private async Task PullToRefresh(System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                // Collects the entity cells flagged as missing data, so their ids can be sent to
                // the sync.
                var itemsMissingData = Source.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);

                if (itemsMissingData.Any())
                    await SyncDataController.Instance.ResourceLineListScreenPullToRefresh(itemsMissingData.Select(x => x.EntityId).ToList(), true);
                else
                    SyncDataController.Instance.FinishPullToRefresh();
            }

            // The reset and reload run whether or not the refresh could be started.
            SyncHelper.ResetPullToRefresh(this);
            await LoadData();
        }
    }
}
