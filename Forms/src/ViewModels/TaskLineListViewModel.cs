/*
 * Shows the task lines of one order as a searchable list of cells. The constructor stores the
 * order id and sets the screen's flags. LoadDataLive checks the service point, asks the sync
 * controller to refresh the order's task list, and then reloads. LoadData queries the lines for
 * the order, sorts them and turns each one into a cell. Pull-to-refresh fetches server data only
 * for cells flagged as missing data. Tapping a cell opens that task, and adding creates tasks on
 * the first open segment of the current order.
 */
#region Using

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
using Forms.Providers;
using Forms.Views;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using ViewModels;
using ViewModels.Infos;

#endregion

namespace Forms.ViewModels
{
    #region Attributes

    [ViewType(typeof(EntityListPage), null, null, 1, false, null, false, false, true, false, false, true, true)]

    #endregion

    /// <summary>
    /// Task List Screen
    /// </summary>
    public class TaskLineListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Order whose lines are listed. It is set by the constructor and can be replaced in
        /// LoadData by the id of the fetched order, so later refreshes and queries use whichever id
        /// was stored last.
        /// </summary>
        private int _orderId;

        /// <summary>
        /// Constructor. Reads screen meta data
        /// </summary>
        public TaskLineListViewModel(int orderId) : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _orderId = orderId;

            // Set default values
            LocalizationKey = LLR.Instance.TasksKey;
            Icon = ImagesHelper.Instance.TaskMenu;
            // Adding is allowed only if the user holds the Add right on Task.
            AddEnabled = PermissionManager.Instance.HasRight<Common.Models.Generated.Task>(RightAction.Add);
            // Barcode scanning needs both the Alnodor setting and a rear camera.
            BarCodeScanEnabled = SettingsAbstraction.Instance.MobileIsAlnodor && CrossHardwareInfo.Current.HasRearCamera;
            // Manual refresh is offered only when the new sync is in use.
            RefreshEnabled = AppSettings.UseNewSync;
        }

        /// <summary>
        /// If the service point check fails, this returns before IsLoading and Initialized change,
        /// and no refresh or reload happens.
        /// </summary>
        public override async Task LoadDataLive()
        {
            // Check servicepoint
            if (!await UserSwitchHelper.Instance.CheckServicePoint(this))
            {
                // Cancel out of service
                return;
            }

            // Show grid and hide progress bar before forcing rebuild anyways
            IsLoading = false;
            // Set before the awaited server refresh, so the list is shown while the sync runs
            // instead of waiting behind the progress bar.
            Initialized = true;

            // Load background sync server Data
            await SyncDataController.Instance.RefreshOrderTaskList(this, _orderId);

            // Rebuilds the list from the data that the sync just refreshed.
            await Reload(false);
        }

        public override async Task LoadData()
        {
            // The timing scope covers the whole load, including the error alert.
            using (CrossAnalytics.Current.TrackTime("LoadData_OrderTaskList"))
            {
                // The flag starts false and is passed by ref, so GetOrderLineSortField may change
                // the direction along with the field.
                var sortByAscending = false;
                // The default sort field is PromiseDate on Vista and CreatedDateTime everywhere
                // else.
                var sortField = GetOrderLineSortField(SettingsAbstraction.Instance.IsVista
                    ? nameof(OrderLine.PromiseDate)
                    : nameof(OrderLine.CreatedDateTime), ref sortByAscending);

                var sortByColumn = new SortColumn(sortField, sortByAscending);

                var order = await DM.CDB.GetByIdAsync<Order>(_orderId);
                // The lookup can return a record whose id differs from the requested one; when it
                // does, the later line query and the pull-to-refresh use that record's id. A null
                // order keeps the requested id.
                if (order != null && order.Id != _orderId)
                {
                    _orderId = order.Id;
                }

                var lines = await DM.CDB.GetTaskOrderLines(_orderId);

                Dictionary<int, Tuple<string, string, string, string, string, int, int>> userFieldAndValues = null;
                // Customer-specific data is only collected for Alnodor; elsewhere the cells
                // receive null.
                if (SettingsAbstraction.Instance.MobileIsAlnodor)
                {
                    userFieldAndValues = await ItemOperationHelper.Instance.CollectDrariraCustomData(lines);
                }

                // Any exception from sorting, building cells or searching shows a load-failure
                // alert. If it happens before Reset, the list keeps its previous cells.
                try
                {
                    var sortedLines = lines.OrderByHelper(sortByColumn);
                    var taskCells = new List<EntityCellViewModel>();

                    // Cells are built one at a time with await, so they are added in the sorted
                    // order.
                    foreach (var line in sortedLines)
                    {
                        taskCells.Add(await CellProvider.Instance.GetTaskCellViewModel(line, line.Task, line.OrderSegment, userFieldAndValues));
                    }

                    Reset(taskCells);
                    // Runs after Reset so that the search works on the new cells.
                    await PerformTextSearch();
                }
                catch (Exception ex)
                {
                    _ = ex;
                    await ((IDialoger)FormsDialoger.Instance).DisplayAlert(LLR.Instance.MobileDataLoadFailedHeader, LLR.Instance.MobileDataLoadFailedError, ((ICommonLocalization)LLR.Instance).Ok);
                }
            }
        }

        #region Refresh Actions

        /// <summary>
        /// Pull down to refresh command
        /// </summary>
        /// <param name="token"></param>
        private async Task PullToRefresh(CancellationToken token = default)
        {
            // If pull-to-refresh cannot start, no server call is made, but the indicator is still
            // reset and the list reloaded.
            var canDoPullToRefresh = await SyncHelper.InitiatePullToRefresh(this);
            if (canDoPullToRefresh)
            {
                // Only entity cells flagged as missing data are collected, and their EntityIds are
                // sent to the sync controller.
                var dataMissing = Source.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing);
                if (dataMissing.Any())
                {
                    // Refresh dependant server data
                    await SyncDataController.Instance.RefreshTaskLineList(dataMissing.Select(x => x.EntityId).ToList(), true);
                }
                else
                {
                    // Trigger stop no matter what
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }

            // Reload to re-enable refresh indicator
            SyncHelper.ResetPullToRefresh(this);
            // Runs whether or not a refresh took place.
            await Reload(false);
        }

        /// <summary>
        /// Each read of the property returns a new command instance.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        #endregion

        public override Task OnViewAppearing()
        {
            // When returning from the picker screen, the flag is cleared and base appearing is
            // skipped, so the list is not reloaded.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            // The returned task is not awaited, so appearing continues without waiting for the
            // toggle.
            this.ToggleDeleteMessage<TaskLineListViewModel>(this, "TaskDelete").ConfigureAwait(false);

            return base.OnViewAppearing();
        }

        public override Task OnViewDisappearing()
        {
            // The picker flag is left set here, so the next OnViewAppearing can detect the return
            // and clear it.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            this.ToggleDeleteMessage<TaskLineListViewModel>(this, "TaskDelete").ConfigureAwait(false);

            return base.OnViewDisappearing();
        }

        /// <summary>
        /// Opens the selected task
        /// </summary>
        /// <param name="o">Clicked item</param>
        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Taps on cells that are not entity cells are ignored.
            if (!(o is EntityCellViewModel cell))
            {
                return;
            }

            // Cells without their data cannot be opened; the user is told instead.
            if (cell.IsDataMissing)
            {
                await ((IDialoger)FormsDialoger.Instance).DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, ((ICommonLocalization)LLR.Instance).Ok);
                return;
            }

            // Check if we can edit, and also show read only info if we cant
            var openLine = await this.CheckHasTapRight<Common.Models.Generated.Task>();
            if (!openLine)
            {
                // Break if we cant edit this order line anyways
                return;
            }

            // The editor is created for the tapped cell's EntityId.
            var taskView = new TaskLineViewModel(cell.EntityId);
            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(taskView));
        }

        protected override async Task ExecuteAddAction()
        {
            // The segment comes from the cached current order, not from _orderId.
            var defaultSegment = await ViewModelCache.Instance.CurrentOrder.GetFirstOpenOrderSegment();
            if (null == defaultSegment)
            {
                // Alert user
                await FormsDialoger.Instance.AlertNoOpenSegment();
                return;
            }

            // Tasks are added to the id of the first open segment. Without an open segment, the
            // method shows an alert and returns before this point.
            await EntityCreator.AddTasks(defaultSegment.Id);
        }
    }
}
