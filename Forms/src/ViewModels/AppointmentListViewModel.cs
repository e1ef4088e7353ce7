/*
 * Drives the appointment list screen. LoadData reads the current technician's order list lines
 * from the local database and drops null lines and the appointment being synced. It flags each
 * line whose status, order or order segments are absent locally, then passes the cells to
 * PerformGrouping, which builds time-grouped sections plus an unscheduled section before the text
 * search is reapplied. LoadDataLive and the pull-to-refresh command first run a sync, then reload
 * the same way. Selecting a cell opens an appointment page or an order page, and appearing or
 * disappearing toggles a reload on the sync-ended message.
 */
using Autofac.Core;
using Common;
using Common.Extensions;
using Common.Models;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Common.Database.DM;
using Common.Helpers;
using SQLite;
using Xamarin.Forms;
using Xamarin.Essentials;
using Common.Sync;
using Pelravel.Common.Models;
using ViewModels;
using ViewModels.Infos;
using Common.Attributes;
using Common.Factory;
using System.Threading;
using LLR = Common.Helpers.LLR;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class AppointmentListViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        public AppointmentListViewModel() : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>(null))) 
        {
            DisplayOrderHeader = false;
            LocalizationKey = LLR.Instance.MyAppointmentsKey;

            // Disposes the shared cache on construction; the same cache is initialized again in
            // OnBaseViewModelSelected before an appointment page is pushed.
            ViewModelCache.Instance.Dispose();
            // Pull-to-refresh is offered only with the new sync enabled, and LoadDataLive returns
            // early in exactly that mode, so the two refresh paths do not overlap.
            RefreshEnabled = AppSettings.UseNewSync;
        }
        
        /// <summary>
        /// Every cell must be an AppointmentCellViewModel or the Cast throws when enumerated.
        /// Scheduled cells are sorted before GroupBy, and GroupBy keeps first-appearance order, so
        /// sections follow their earliest appointment and items stay time-sorted. Example: 9:00
        /// (group A), 8:00 (group B), 10:00 (group A) gives section B [8:00], then A [9:00, 10:00].
        /// </summary>
        protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            var detailItems = cells.Cast<AppointmentCellViewModel>();

            var scheduledGroup = detailItems.Where(x => x.ScheduledDateTime.HasValue)
                                            .OrderBy(x => x.ScheduledDateTime)
                                            .GroupBy(x => x.GroupID);

            var unscheduledGroup = detailItems.Where(x => !x.ScheduledDateTime.HasValue);

            // Materialized as a list so the time groups and the unscheduled section can be
            // appended after whatever CreateSectionCollection yields.
            var sectionCollection = CreateSectionCollection().ToList();

            sectionCollection.AddRange(scheduledGroup.Select(x => CreateSection(x.Key, x.AsEnumerable())));

            // The unscheduled section goes last and only when at least one cell has no scheduled
            // time, so no empty section is shown.
            if(unscheduledGroup.Any())
            {
                sectionCollection.Add(CreateSection(LLR.Instance.UnscheduledKey, unscheduledGroup));
            }

            await ResetAsync(sectionCollection);
        }

        public override async Task LoadDataLive()
        {
            if(AppSettings.UseNewSync)
            {
                return;
            }

            using (CrossAnalytics.Current.TrackTime("LoadData_AppointmentList_LiveDataRefresh"))
            {
                // If the app is logged in offline and cannot go online, the user is told sync is
                // impossible and the list reloads from local data without syncing.
                if (MobileApp.CurrentApp.LoggedInOffline && !await MobileApp.CurrentApp.GoOnline())
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileCannotAccessServer, LLR.Instance.MobileCannotSync, LLR.Instance.Ok);
                    await LoadData();
                    return;
                }

                // Notes are appended after these three chains unless the setting skips them on
                // pull-to-refresh.
                var syncChains = new List<SyncChainIdentifier> { SyncChainIdentifier.Codes, SyncChainIdentifier.AppointmentAndOrder, SyncChainIdentifier.AppointmentStatus };

                if (!SettingsAbstraction.Instance.MobileSkipNotesOnPullToRefresh)
                {
                    syncChains.Add(SyncChainIdentifier.OrderNote);
                }

                await new SyncChainExecutor().UserRequestedSync(syncChains.ToArray());
            }

            await LoadData();
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime("LoadData_AppointmentList"))
            {
                // The third argument is true unless MobileIsGalvera is true; a null settings
                // instance also yields true.
                var detail = await CDB.GetOrderListLines(MobileApp.CurrentApp.CurrentTechId, true, SettingsAbstraction.Instance?.MobileIsGalvera != true);
                
                if(detail != null && detail.Any())
                {
                    detail.RemoveAll(x => x == null);

                    // Lines for the appointment whose sync is in progress are left out of the
                    // list.
                    if(ViewModelCache.Instance.AppointmentIdPerformingSync.HasValue)
                    {
                        detail.RemoveAll(x => x.AppointmentId == ViewModelCache.Instance.AppointmentIdPerformingSync);
                    }
                }

                var cellModels = new List<ICellViewModel>();

                foreach (var x in detail)
                {
                    // Each line costs up to four sequential count queries in IsRequiredDataMissing
                    // before its cell is built.
                    cellModels.Add(CellProvider.Instance.GetAppointmentCellViewModel(x, await IsRequiredDataMissing(x.AppointmentStatusId, x.AppointmentOrderId)));
                }

                await PerformGrouping(cellModels);

                await Task.Delay(100);

                await PerformTextSearch();
            }
         }

        /// <summary>
        /// Returns true when the status row is absent, or when an order id is given and either the
        /// order row or all of its segments are absent. Without an order id only the status is
        /// checked: present still holds the status count, at least 1 by then, so the result is
        /// false.
        /// </summary>
        private async Task<bool> IsRequiredDataMissing(int appointmentStatusId, int? orderId)
        {
            var present = await CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM AppointmentStatus WHERE Id = ?", appointmentStatusId);

            if (present <= 0)
            {
                return true;
            }

            if (orderId.HasValue)
            {
                // Order is quoted with backticks because ORDER is an SQL keyword.
                present = await CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM `Order` WHERE Id = ?", orderId);

                if (present <= 0)
                {
                    return true;
                }

                present = await CDB.ExecuteScalarAsync<int>("SELECT COUNT(1) FROM OrderSegment WHERE OrderId = ?", orderId);
            }
            
            return present <= 0;
        }

        /// <summary>
        /// Each get creates a new command wrapping PullToRefresh.
        /// </summary>
        public override IAsyncCommand RefreshCommand { get => new AsyncRelayCommand(PullToRefresh); }

        /// <summary>
        /// When initiation succeeds, cells flagged as missing data have their entity ids sent for a
        /// targeted sync; with none flagged the pull-to-refresh is just finished. The reset and
        /// reload run whether or not initiation succeeded.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default)
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                var items = new List<EntityCellViewModel>();

                foreach(var section in Source)
                {
                    items.AddRange(section.Items.SelectWhere(x => x as EntityCellViewModel, x => x.IsDataMissing));
                }

                if(items.Any())
                {
                    await SyncDataController.Instance.AppointmentListScreenPullToRefresh(items.Select(x => x.EntityId).ToList());
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                } 
            }

            SyncHelper.ResetPullToRefresh(this);

            await LoadData();
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel e)
        {
            // Cells that are not appointment cells are ignored.
            if (!((e as EntityCellViewModel) is AppointmentCellViewModel selected) || selected == null)
            {
                return;
            }

            if (selected.IsDataMissing)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MissingData, LLR.Instance.MissingDataDetails, LLR.Instance.Ok);
                return;
            }
         
            // Without an order, the cache is initialized with only the appointment id and an
            // appointment page is pushed; otherwise the order page is built from both ids.
            if(!selected.OrderId.HasValue)
            {
                await ViewModelCache.Instance.Initialize(null, selected.EntityId);

                var appointmentDetails = new AppointmentViewModel(selected.EntityId);
                
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(appointmentDetails));
            }
            else
            {
                await OrderListViewModel.BuildOrderPage(selected.OrderId.Value, selected.EntityId);
            }

            // After navigation, a set version warning pushes a timed dialog: as a normal page on
            // Android, modally on other platforms.
            if(VersionUpdateDialogHelper.DisplayWarning)
            {
                if(DeviceInfo.Platform == DevicePlatform.Android)
                {
                    await FormsNavigator.Instance.PushAsync(new TimedDialogPage());
                }
                else
                {
                    await FormsNavigator.Instance.PushModalAsync(new TimedDialogPage());
                }
            }
        }
         
        public override Task OnViewAppearing()
        {
            // Returning from a picker clears the flag and skips both the resubscription and the
            // base appearing logic, so the existing state is kept.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;

                return Task.CompletedTask;
            }
            
            // The reload after a sync ends is started without being awaited.
            ToggleMenuMessage<AppointmentListViewModel>(this, nameof(MenuListViewModel.SyncEnded), m => Reload(false).ConfigureAwait(false));

            return base.OnViewAppearing();
        }

        public override Task OnViewDisappearing()
        {
            // While a picker is showing, the subscription and base disappearing logic are left
            // untouched; OnViewAppearing clears the flag on return.
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }
            
            // Called without a handler, as the counterpart to the subscribing call in
            // OnViewAppearing.
            ToggleMenuMessage<AppointmentListViewModel>(this, nameof(MenuListViewModel.SyncEnded));

            return base.OnViewDisappearing();
        }
    }
}
