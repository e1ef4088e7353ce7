/*
 * Shows the punch clocks of orders assigned to the current tech and keeps a live elapsed-time
 * subtitle on every running one. LoadData queries open assignments, then their punch clocks,
 * segments and segment statuses, and deletes locally stored clocks that fall outside that set.
 * Running clocks are kept in the static pcDictionary, filled while cells are built and by
 * "TimerStarted"/"TimerStopped" messages from the cells. A one-second Device timer runs TimerLoop
 * over that dictionary and ends itself when the dictionary empties or when _timerCount is reset.
 * Subscriptions and the timer follow the page's appearing and disappearing, except around the
 * picker screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.MobileServices;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;
using static Common.Database.DM;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage), typeof(PunchClockCell))]
    public class GlobalPunchClockListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Shared tick counter for TimerLoop; setting it to 0 from outside makes a loop that is
        /// already running stop on its next tick.
        /// </summary>
        private volatile int _timerCount;
        /// <summary>
        /// True while a timer loop is expected to be running; it keeps a second loop from being
        /// started for "TimerStarted".
        /// </summary>
        private bool _timerRunning;
        /// <summary>
        /// Running punch clocks keyed by their cell; static, so it is shared by every instance of
        /// this view model.
        /// </summary>
        public static Dictionary<PunchClockCellViewModel, PunchClock> pcDictionary =
            new Dictionary<PunchClockCellViewModel, PunchClock>();

        public GlobalPunchClockListViewModel()
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x =>
                x.CreateCollectionPage<ICellViewModel>()))
        {
            DisplayOrderHeader = false;
            LocalizationKey = LLR.Instance.MobilePunchClocksKey;
            Icon = ImagesHelper.Instance.Timer;
            // The add button is enabled only when the user has the Add right on PunchClock.
            AddEnabled = PermissionManager.Instance.HasRight<PunchClock>(RightAction.Add, RightState.Any);

            ViewModelCache.Instance.Dispose();
        }

        public override async Task LoadData()
        {
            using (CrossAnalytics.Current.TrackTime(nameof(LoadData) + "_GlobalPunchClockList"))
            {
                // Replaced on every load, before GetCellViewModel adds the running clocks again.
                pcDictionary = new Dictionary<PunchClockCellViewModel, PunchClock>();
                var punchClockCells = new List<PunchClockCellViewModel>();
                //return all the PCs for orders that the user is the assigned tech && the tech status is assigned
                IEnumerable<int?> orderIds = (await CDB.QueryAsync<Appointment>(
                        $@"SELECT DISTINCT a.{nameof(Appointment.OrderId)} FROM {nameof(Appointment)} AS a
                        INNER JOIN {nameof(AppointmentStatus)} s ON a.{nameof(Appointment.AppointmentStatusId)} = s.{nameof(AppointmentStatus.Id)}
                        WHERE NOT a.{nameof(Appointment.OrderId)} IS NULL AND a.{nameof(Appointment.IsDeleted)} = 0 AND a.{nameof(Appointment.AssignedTechId)} = {MobileApp
                            .CurrentApp.CurrentTechId}
                        AND s.{nameof(AppointmentStatus.IsDeleted)} = 0 AND s.{nameof(AppointmentStatus.Closed)} = 0 AND s.{nameof(AppointmentStatus.ShowOnMobile)} = 1"))
                    .Select(x => x.OrderId);

                // Sorted by TimerStopped, then by the newest stop time and the newest creation
                // time.
                List<PunchClock> punchClocks = await CDB.QueryAsync<PunchClock>(
                    $@"SELECT * FROM {nameof(PunchClock)} WHERE {nameof(PunchClock.OrderId)} IN ({string.Join(",", orderIds)})
                            ORDER BY {nameof(PunchClock.TimerStopped)}, {nameof(PunchClock.PunchClockStoppedDateTime)} DESC, {nameof(PunchClock.CreatedDateTime)} DESC");
                var idName = nameof(ModelEntity.Id);
                //add needed info for building color, prompting to sync, and placing the order of the location.
                List<OrderSegment> orderSegments = await CDB.QueryAsync<OrderSegment>($@"SELECT Id, SegmentNumber, OrderSegmentStatusId, LastIntegratedDateTime FROM {nameof(OrderSegment)}
                                WHERE IsDeleted = 0 AND {idName} IN ({string.Join(", ", punchClocks.SelectDistinct(x => x.OrderSegmentId))}) ORDER BY {idName}");

                //used for building color purposes
                List<OrderSegmentStatus> orderSegmentStatuses = await CDB.QueryAsync<OrderSegmentStatus>($@"SELECT Id, IsClosedStatus FROM {nameof(OrderSegmentStatus)}
                                WHERE {idName} IN ({string.Join(", ", orderSegments.WhereSelect(s => s.OrderSegmentStatusId.HasValue, s => s.OrderSegmentStatusId))}) ORDER BY {idName}");


                //call that needs to be called for background color to be correct
                foreach (OrderSegment orderSegment in orderSegments)
                {
                    // Attaches each segment's status object, or null when its status id is missing
                    // from the results.
                    orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x =>
                        x.Id == orderSegment.OrderSegmentStatusId);
                }

                //add the order segment object to the pc
                foreach (PunchClock pcStopped in punchClocks)
                {
                    pcStopped.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == pcStopped.OrderSegmentId);
                }


                //punch clocks that no longer belong to an open assigned order
                List<PunchClock> d = await CDB.QueryAsync<PunchClock>($@"SELECT {idName} FROM {nameof(PunchClock)} WHERE {idName} NOT IN ({string.Join(",", punchClocks.Select(x => x.Id))})");

                // Every local punch clock that is not in the assigned-order result is collected
                // here for deletion.
                List<int> deletePcIds = d.Select(x => x.Id).ToList();

                //You shouldn't be able to do anything in the view during the adding process
                if (!IsAdding)
                {
                    //delete pctechentries first b/c i don't have foreign key constraint on it for some reason :)
                    await CDB.ExecuteAsync(
                        $"DELETE FROM {nameof(PunchClockTechEntry)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} IN ({string.Join(",", deletePcIds)})");

                    // Runs after the tech-entry delete, so no entry is left pointing at a removed
                    // punch clock.
                    await CDB.ExecuteAsync(
                        $"DELETE FROM {nameof(PunchClock)} WHERE {idName} IN ({string.Join(",", deletePcIds)})");
                }

                punchClockCells.AddRange(punchClocks.Select(GetCellViewModel));

                // The list is reset before Initialized is set and before the timer starts, so the
                // cells exist when subtitles are first written.
                await this.ResetAsync(punchClockCells);

                Initialized = true;

                if (pcDictionary.Any())
                {
                    // Captured by the lambda and passed by ref, so the value TimerLoop writes back
                    // lasts from one tick to the next.
                    int tmp = 0;
                    _timerRunning = true;

                    //timer to track elapsed time
                    Device.StartTimer(TimeSpan.FromSeconds(1),
                        () => TimerLoop(ref tmp));
                }
            }
        }

        /// <summary>
        /// Stops when tmp is greater than _timerCount. A fresh loop resets the counter. Example: an
        /// old loop reaches tmp = 5, and a new loop's first tick sets _timerCount to 0 and then 1.
        /// On its next tick the old loop sees 5 &gt; 1 and returns false, so only the newest loop
        /// keeps running. OnViewDisappearing stops a loop the same way by setting _timerCount to 0.
        /// </summary>
        private bool TimerLoop(ref int tmp)
        {
            if (tmp == 0)
                _timerCount = 0;
            if (tmp > _timerCount)
            {
                return false;
            }

            // Wraps tmp to 0, so the next tick resets _timerCount and counting starts over.
            if (tmp == Int32.MaxValue)
            {
                tmp = 0;
            }

            _timerCount++;

            // Iterates over a snapshot, because entries are removed from the dictionary inside the
            // loop.
            foreach (var v in pcDictionary.ToList())
            {
                if (!v.Value.TimerRunning)
                {
                    pcDictionary.Remove(v.Key);
                }
                else
                {
                    var runTime = DateTime.UtcNow - v.Value.StartedTime;

                    // Hours come from the floored TotalHours, so they can pass 24. For example, 1
                    // day 3 h 5 m 9 s shows as "27h:05m:09s".
                    v.Key.Subtitle =
                        $"{LLR.Instance.MobileElapsedTime}: {Convert.ToInt32(Math.Floor(runTime.Value.TotalHours)):D2}h:{runTime.Value.Minutes:D2}m:{runTime.Value.Seconds:D2}s";
                }
            }

            tmp = _timerCount;

            // Returning false once the dictionary is empty ends the Device timer. _timerRunning is
            // then false, so a later "TimerStarted" can start a new loop.
            _timerRunning = pcDictionary.Any();

            //if false, ends this loop
            return _timerRunning;
        }

        protected override async Task OnBaseViewModelSelected(ICellViewModel o)
        {
            // Selections that are not entity cells are ignored.
            if (!(o is EntityCellViewModel model))
            {
                return;
            }

            PunchClock pc = await CDB.GetByIdAsync<PunchClock>(model.EntityId);
            await ViewModelCache.Instance.UpdateOrder(pc.OrderId);

            // The button bar is shown only for clocks that have not been stopped.
            PunchClockViewModel pcvm = new PunchClockViewModel(model.EntityId)
            {
                ShowButtonBar = !pc.TimerStopped
            };

            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(pcvm));
        }

        public override Task OnViewDisappearing()
        {
            //crappy solution but we leave this page when picker screen is open because moblocation is acquired there
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
                return Task.CompletedTask;

            // Zeroing the counter stops any running TimerLoop on its next tick.
            _timerCount = 0;
            _timerRunning = false;
            pcDictionary.Clear();
            MessagingCenter.Unsubscribe<PunchClockCellViewModel, PunchClock>(this, "TimerStarted");
            MessagingCenter.Unsubscribe<PunchClockCellViewModel>(this, "TimerStopped");
            return Task.FromResult(true);
        }

        public override Task OnViewAppearing()
        {
            //crappy solution but we return to this page when picker screen is open because moblocation is acquired there
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                // Coming back from the picker: the flag is cleared, and the subscriptions kept by
                // OnViewDisappearing are not added a second time.
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return Task.CompletedTask;
            }

            MessagingCenter.Subscribe<PunchClockCellViewModel, PunchClock>(this, "TimerStarted",
                (pcvm, pc) =>
            {
                // Dictionary.Add throws if the same cell is already tracked.
                pcDictionary.Add(pcvm, pc);
                // Starts a loop only when none is running; otherwise the running loop picks up the
                // new entry on its next tick.
                if (!_timerRunning)
                {
                    int tmp = 0;
                    _timerRunning = true;
                    Device.StartTimer(TimeSpan.FromSeconds(1),
                        () => TimerLoop(ref tmp));
                }
            });

            MessagingCenter.Subscribe<PunchClockCellViewModel>(this, "TimerStopped",
                (pcvm) => { pcDictionary.Remove(pcvm); });

            return base.OnViewAppearing();
        }

        protected override async Task ExecuteAddCommand(CancellationToken token = new CancellationToken())
        {
            await OperationOccuredHandlerAsync(async () =>
            {
                PunchClockOrderSelectViewModel osvm = new PunchClockOrderSelectViewModel("punch clock", true);
                await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(osvm));
                int selectedOrderId = await osvm.CollectData();
                osvm.Dispose();

                // The default id of 0 means no order was chosen.
                if (selectedOrderId == default)
                {
                    return;
                }

                //if they don't have right to view punch clock detail, we don't want to navigate when the punch clock is created
                bool hasRightToViewDetail =
                    PermissionManager.Instance.HasRight<PunchClock>(RightAction.View, RightState.Any);

                //the cache will find the order and reset data as needed
                await ViewModelCache.Instance.UpdateOrder(selectedOrderId);
                await EntityCreator.AddPunchClock(selectedOrderId, hasRightToViewDetail);

                // Reloads the list here when the user cannot view the detail page.
                if (!hasRightToViewDetail)
                    await Reload(false);
            });
        }

        private PunchClockCellViewModel GetCellViewModel(PunchClock pc)
        {
            PunchClockCellViewModel e = CellProvider.Instance.GetPunchClockCellViewModel(pc, false);

            if (pc.TimerRunning)
            {
                // Only running clocks are tracked; stopped ones keep the subtitle their cell was
                // built with.
                pcDictionary.Add(e, pc);
            }

            return e;
        }
    }
}
