/*
 * Lists the punch clocks of one order and keeps the elapsed time of the running ones ticking on
 * screen. LoadData reads the punch clocks, their order segments and the segments' statuses, and
 * links them in memory. It then builds cells with running timers first (newest created first),
 * followed by stopped ones (latest stopped first). Cells whose timer runs go into the static
 * pcDictionary, which a one-second Device timer walks to refresh subtitles. Appearing subscribes
 * to timer start/stop messages that edit that dictionary; disappearing clears it, unsubscribes and
 * resets the counter that ends the loop.
 */
using System;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Forms.Providers;
using Forms.Views;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Factory;
using Pelravel.MobileServices;
using ViewModels.Infos;
using Xamarin.Forms;
using static Forms.Views.EntityCell;
using ViewModels;

namespace Forms.ViewModels
{
	[ViewType(typeof(EntityListPage), typeof(PunchClockCell))]
	public class PunchClockListViewModel : ListViewModel<ICellViewModel>
	{
		readonly int _orderId;
		/// <summary>
		/// Shared tick counter: each loop compares its own captured count against it, so resetting
		/// it to zero stops a loop that has already ticked.
		/// </summary>
		volatile int _timerCount;
		bool _timerRunning;

		/// <summary>
		/// Static, so every instance shares it; Add throws if the same cell is registered twice.
		/// </summary>
		public static Dictionary<PunchClockCellViewModel, PunchClock> pcDictionary = new Dictionary<PunchClockCellViewModel, PunchClock>();
		
		public PunchClockListViewModel(int orderId) : base(DependencyManager.GetInfo(x => x.CreateCollectionPage<ICellViewModel>()))
		{
			LocalizationKey = LLR.Instance.MobilePunchClocksKey;
			Icon = ImagesHelper.Instance.Timer;
            AddEnabled = PermissionManager.Instance.HasRight<PunchClock>(RightAction.Add, (RightState.New | RightState.InProgress));
			_orderId = orderId;
		}

		#region Data

		public override async Task LoadData()
		{
			using (CrossAnalytics.Current.TrackTime("LoadData_PunchClockList"))
			{
				var cells = new List<PunchClockCellViewModel>();
                const string idName = "Id";

                // The second and third queries build their IN lists from the ids collected here,
                // so they run in this order.
                var punchClocks = await DM.CDB.QueryAsync<PunchClock>($"SELECT * FROM {nameof(PunchClock)} WHERE {nameof(PunchClock.OrderId)} = {_orderId}");

                var orderSegments = await DM.CDB.QueryAsync<OrderSegment>($@"SELECT Id, SegmentNumber, OrderSegmentStatusId, LastIntegratedDateTime FROM OrderSegment 
                            WHERE IsDeleted = 0 AND {idName} IN ({String.Join(", ", punchClocks.SelectDistinct(p => p.OrderSegmentId))}) ORDER BY {idName}");

                var orderSegmentStatuses = await DM.CDB.QueryAsync<OrderSegmentStatus>($@"SELECT Id, IsClosedStatus FROM {nameof(OrderSegmentStatus)} 
                            WHERE {idName} IN ({String.Join(", ", orderSegments.WhereSelect(s => s.OrderSegmentStatusId != null, s => s.OrderSegmentStatusId))}) ORDER BY {idName}");

                // Segments whose status id is null or not found get a null OrderSegmentStatus.
                foreach (var orderSegment in orderSegments)
                    orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);

                // Punch clocks whose segment is deleted or missing keep a null OrderSegment.
                foreach (var punchClock in punchClocks)
                    punchClock.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == punchClock.OrderSegmentId);

                // These Selects are lazy: GetCellViewModel, and its registration in pcDictionary,
                // only runs when AddRange enumerates them.
                var finished = punchClocks.Where(x => x.TimerStopped).OrderByDescending(x => x.PunchClockStoppedDateTime).Select(GetCellViewModel);
                var running = punchClocks.Where(x => !x.TimerStopped).OrderByDescending(x => x.CreatedDateTime).Select(GetCellViewModel);

                cells.AddRange(running);
                cells.AddRange(finished);

                await ResetAsync(cells);

				Initialized = true;

				// The loop is started only when at least one loaded timer is running.
				if (pcDictionary.Any())
				{
					_timerRunning = true;
					var tmp = 0;
					Device.StartTimer(TimeSpan.FromSeconds(1), () => TimerLoop(ref tmp));
				}
            }
		}

		bool TimerLoop(ref int tmp)
		{
			// The first tick of a new loop restarts the shared count.
			if (tmp == 0)
				_timerCount = 0;

			// Example: after five ticks tmp is 5; OnViewDisappearing sets _timerCount to 0, so the
			// next tick sees 5 > 0 and returns false, ending this Device timer.
			if (tmp > _timerCount)
				return false;

			if (tmp == int.MaxValue)
				tmp = 0;

			_timerCount++;

			// Iterates a copy so entries can be removed inside the loop.
			foreach (var item in pcDictionary.ToList())
			{
				if (!item.Value.TimerRunning)
				{
					pcDictionary.Remove(item.Key);
					continue;
				}
				TimeSpan? elapsedTime = DateTime.UtcNow - item.Value.StartedTime;
				// Hours come from floored TotalHours, so they don't wrap at a day: 26 h 5 m 3 s
				// shows as "26h:05m:03s".
				item.Key.Subtitle = string.Format(LLR.Instance.MobileElapsedTime + ": {0:D2}h:{1:D2}m:{2:D2}s", Convert.ToInt32(Math.Floor(elapsedTime.Value.TotalHours)), elapsedTime.Value.Minutes, elapsedTime.Value.Seconds);
			}
			tmp = _timerCount; // for equal values, internal tmp value rewrites!
			// Returning false stops Device.StartTimer once no running entries remain.
			_timerRunning = pcDictionary.Any();
			return _timerRunning;
		}

		protected override async Task OnBaseViewModelSelected(ICellViewModel o)
		{
            if (!(o is EntityCellViewModel selected))
                return;

            if (await this.CheckHasTapRight<PunchClock>())
            {
                var model = new PunchClockViewModel(selected.EntityId);
                var page = ViewFactory.CreatePage(model);
                await FormsNavigator.Instance.PushAsync(page);
            }
        }


        #endregion

        #region Commands

        protected override Task ExecuteAddCommand(CancellationToken token = default)
		{
			return OperationOccuredHandlerAsync(async () =>
			{
				bool hasRightToViewDetail = PermissionManager.Instance.HasRight<PunchClock>(RightAction.View, (RightState.New | RightState.InProgress));
				// Without the view right, the list is reloaded right after creation.
				await Helpers.EntityCreator.AddPunchClock(_orderId, hasRightToViewDetail);

				if (!hasRightToViewDetail)
	                await Reload(false);
            });

        }

		#endregion

		#region OnViewLifecycled

		public override Task OnViewAppearing()
		{
			// Coming back from a picker only clears the flag; subscriptions and the timer from the
			// earlier appearance are still active.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
			{
				MobileApp.CurrentApp.IsPickerScreenShowing = false;
				return Task.CompletedTask;
			}

			MessagingCenter.Subscribe<PunchClockCellViewModel, PunchClock>(this, "TimerStarted", (pcvm, pc) => OnTimerStarted(pcvm, pc));

			MessagingCenter.Subscribe<PunchClockCellViewModel>(this, "TimerStopped", (pcvm) => pcDictionary.Remove(pcvm));

			this.ToggleDeleteMessage<PunchClockListViewModel>(this, "PunchClockDelete").ConfigureAwait(false);

			return base.OnViewAppearing();
		}

		public override Task OnViewDisappearing()
		{
			// While a picker is showing, subscriptions, the dictionary and the timer are kept.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
				return Task.CompletedTask;

			_timerCount = 0; //to kill the timer thread
			_timerRunning = false;

			pcDictionary.Clear();
			MessagingCenter.Unsubscribe<PunchClockCellViewModel, PunchClock>(this, "TimerStarted");

			MessagingCenter.Unsubscribe<PunchClockCellViewModel>(this, "TimerStopped");

            this.ToggleDeleteMessage<PunchClockListViewModel>(this, "PunchClockDelete").ConfigureAwait(false);

            return Task.FromResult(true);
		}

        public override async Task OnBackPressed()
        {
            await base.OnBackPressed();
            await FormsNavigator.Instance.PopAsync(true);
        }

        #endregion

        #region Helpers

        PunchClockCellViewModel GetCellViewModel(PunchClock pc)
		{
			var cell = CellProvider.Instance.GetPunchClockCellViewModel(pc);
			if (pc.TimerRunning)
			{
				pcDictionary.Add(cell, pc);
			}
			return cell;
		}

		void OnTimerStarted(PunchClockCellViewModel pcvm, PunchClock pc)
		{
			pcDictionary.Add(pcvm, pc);
			// Only one loop is started; later timers join the running one through the dictionary.
			if (_timerRunning)
				return;

			var tmp = 0;
			_timerRunning = true;

			//send to platform so it can start the foreground task
			DependencyManager.GetTaskHelper(helper =>
			{
				if (helper == null)
					StartTimer();
				else
					helper.PerformAction(StartTimer);
			});

			// The local tmp is captured, so each started loop keeps its own count across ticks.
			void StartTimer() => Device.StartTimer(TimeSpan.FromSeconds(1), () => TimerLoop(ref tmp));
		}

		#endregion
	}
}
