/*
 * Runs the page for one punch clock. LoadData reads the clock, its order segment and field
 * visibility settings from DM.CDB and builds a details section plus, when allowed, a technicians
 * section, while a one-second Device timer updates the elapsed-time cell. Start, stop and delete
 * commands change the stored clock; a stop turns each tech entry into an order line and actual
 * time through CreateLaborItems, using rounded times. While the clock is stopped, cell edits are
 * copied to those records and logged as LocalChange rows. Static helpers let list cells start and
 * stop clocks, first stopping other clocks that share an active tech.
 */
using Common;
using Common.Attributes;
using Common.Database;
using Common.Extensions;
using Common.Factory;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Services;
using Common.WebService;
using Forms.FieldProviders;
using Forms.Helpers;
using Forms.Providers;
using Forms.Views;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.ViewModels
{
	/// <summary>
	/// Used for the punch clock page
	/// </summary>
	[ViewType(typeof(PunchClockPage))]
    public class PunchClockViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>,
        SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        /// <summary>
        /// Commands and handlers reload the clock by this id from DM.CDB, so each works on the
        /// stored state rather than on the _punchClock instance held by the page.
        /// </summary>
        private readonly int _punchClockId;
        /// <summary>
        /// Only gates StopButtonVisible in LoadData. After a start or a stop, the button flags are
        /// set from the clock's own state alone.
        /// </summary>
        private readonly bool _canStopPunchClock;


		private PunchClock _punchClock;
		private OrderSegment _orderSegment;
        /// <summary>
        /// Shared with every elapsed-time timer this instance starts. A timer stops itself once its
        /// own last value is above this counter, so setting it to 0 or -1 ends a running timer, and
        /// the first tick of a new timer ends older ones.
        /// </summary>
        private volatile int _timerCount;
		private bool _showButtonBar = true;

        private EntityDateTimeCellViewModel _startTimeCell;
        private EntityDateTimeCellViewModel _endTimeCell;
		private IPropertyCellViewModel _repairItemCell;
		private IPropertyCellViewModel _orderSegmentCell;
		private IPropertyCellViewModel _laborCodeCell;
		private IPropertyCellViewModel _payTypeCell;
		private IPropertyCellViewModel _smCostTypeCell;
		private IPropertyCellViewModel _commentsCell;
		private EntityBoolCellViewModel _useServiceTechDefaultCraftClassCell;
        private EntityPickerViewModel<Craft> _craftIdCell;
        private EntityPickerViewModel<LaborClass> _laborClassIdCell;
        private List<IPropertyCellViewModel> _udfCells;

        private EntityStringDisplayCellViewModel _durationCell;
        private TimeSpan _interval;
        private List<FieldVisibilitySettings> _visibilitySettings;
		/// <summary>
		/// Static, so it is shared by all instances and the static helpers.
		/// CanStartPunchClockCollectIds stores the ids of the clocks it stops to make room for a
		/// new one. ToggleTimerRunning reads the ids to move those clocks' list cells to stopped,
		/// then sets the list to null.
		/// </summary>
		private static List<int> _recentlyClosedPunchClockIds;

		#region Commands

		private IAsyncCommand _startCommand;
		private IAsyncCommand _stopCommand;
		private IAsyncCommand _deleteTimerButtonCommand;

		public IAsyncCommand StartCommand
		{
			// Created on first access and then reused, so every binding gets the same command
			// instance.
			get { return _startCommand ?? (_startCommand = new AsyncRelayCommand(ExecuteStartCommand)); }
		}

		public IAsyncCommand StopCommand
		{
			get { return _stopCommand ?? (_stopCommand = new AsyncRelayCommand(ExecuteStopCommand)); }
		}

		public IAsyncCommand DeleteTimerButtonCommand
		{
			get { return _deleteTimerButtonCommand ?? (_deleteTimerButtonCommand = new AsyncRelayCommand(ExecuteDeleteCommand)); }
		}

		#endregion

		#region Properties

		private bool _startButtonVisible;
		public bool StartButtonVisible
		{
			get { return _startButtonVisible; }
			set {
                SetProperty(ref _startButtonVisible, value);
            }
		}

		private bool _stopButtonVisible;
		public bool StopButtonVisible
		{
			get { return _stopButtonVisible; }
			set {
                SetProperty(ref _stopButtonVisible, value);
            }
		}

		/// <summary>
		/// Denotes whether the Start and Stop buttons shows
		/// </summary>
		public bool ShowButtonBar
		{
			get { return _showButtonBar; }
			set {
                SetProperty(ref _showButtonBar, value);
            }
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="punchClockId">The punch clock id</param>
		public PunchClockViewModel(int punchClockId) : this(punchClockId, true)
        {
            
		}

        /// <param name="canStopPunchClock">Computed inside <see cref="PunchClockCellViewModel.GetViewTappedAction"/></param>
		/// <inheritdoc />
		public PunchClockViewModel(int punchClockId, bool canStopPunchClock)
            : base(DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
		{
            _punchClockId = punchClockId;
            _canStopPunchClock = canStopPunchClock;

			LocalizationKey = LLR.Instance.MobilePunchClockKey;
			SearchEnabled = false;
		    // When the page is not shown modally, cancelling it runs ExecuteDeleteCommand, which
		    // deletes the clock and its tech entries and then pops the page.
		    if (!FormsNavigator.Instance.ShowingModal)
		    {
                CancelActionWithToken = ExecuteDeleteCommand;
            }
        }

        #region Override

        /// <inheritdoc />
        protected override Task PerformGrouping(IEnumerable<ICellViewModel> cells)
		{
			// The sections are built and ordered in LoadData, so there is nothing left to regroup
			// here.
			return Task.CompletedTask;
		}

		/// <inheritdoc/>
		public override async Task LoadData()
		{
			using (CrossAnalytics.Current.TrackTime("LoadData_PunchClock"))
			{
				_interval = TimeSpan.FromMinutes(SettingsAbstraction.Instance.MobilePunchClockRoundingInterval);
				_punchClock = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
				_orderSegment = await DM.CDB.GetByIdAsync<OrderSegment>(_punchClock?.OrderSegmentId);
				if (_orderSegment != null)
				{
					_orderSegment.OrderSegmentStatus = await DM.CDB.GetByIdAsync<OrderSegmentStatus>(_orderSegment?.OrderSegmentStatusId);
				}

				// A missing clock pops the page before the alert is shown. The return skips all
				// cell building, so no handlers are attached.
				if (_punchClock == null)
				{
					await FormsNavigator.Instance.PopPageAsync(true);
					await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, "Unable to find the associated punch clock", LLR.Instance.Dismiss);
					return;
				}

				// Start shows only for a clock that was never started. Stop shows only when the
				// caller allowed it and the clock is running. A stopped clock hides the whole bar.
				// Example: a running clock opened with canStopPunchClock false shows neither
				// button but keeps the bar.
				StartButtonVisible = !_punchClock.TimerRunning && !_punchClock.TimerStopped;
				StopButtonVisible = _canStopPunchClock && _punchClock.TimerRunning;
				ShowButtonBar = !_punchClock.TimerStopped;

				var tmpList = CreateSectionCollection().ToList();
			    // Settings for PunchClock and for ActualTime fields are merged into one list. The
			    // checks below filter that single list by EntityType and FieldName.
			    _visibilitySettings = await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(_punchClock, LLR.Instance.LaborEntry);
                _visibilitySettings.AddRange(await ModelEntityExtensions.GetFieldVisibilitySettingsForModel(new ActualTime(), LLR.Instance.LaborEntry));

                var tasks = new List<Task<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
			    {
			        GetPunchClockDetailCells(),
                };

                // The technicians section is added only when the ActualTime entry for
                // ServiceTechId or for the service tech section allows mobile display, and the
                // user has the edit right on the SERVICE_TECH part of a punch clock.
                if ((_visibilitySettings.Where(x => x.EntityType == "ActualTime"
                                                    && (x.FieldName == "ServiceTechId"
                                                        || x.FieldName == LLR.Instance.ServiceTechSection
                                                    )
                                         ).FirstOrDefault()
                         .GetShowOnMobile(true)
                    && PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, "SERVICE_TECH")))
                {
					tasks.Add(GetServiceTechCells());
				}

                // Sections are collected in the order their tasks finish. That order does not
                // matter, because Reset receives them sorted by Title.
                while (tasks.Count > 0)
                {
					var cells = await Task.WhenAny(tasks);
                    tmpList.Add(await cells);
                    tasks.Remove(cells);
                }

                Reset(tmpList.OrderBy(x => x.Title));
			}
		}

		private async Task<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> GetPunchClockDetailCells()
		{
			// Cells stay editable while the clock has not been stopped. After a stop, they are
			// editable only when the order segment still allows editing and adding order lines.
			var allowEditWithRights = (!_punchClock.TimerStopped || _orderSegment.CanEditAndAddOrderLines());
			var pcProperties = (await PunchClockCellViewModels.CellViewModels(_punchClock, (await DM.CDB.GetByIdAsync<Order>(_punchClock.OrderId)), this._visibilitySettings, allowEditWithRights)).ToList();

			// The start and end cells are always looked up and wired. Their handlers validate each
			// edit and, once the clock is stopped, push the new times to the labor records.
			_startTimeCell = (EntityDateTimeCellViewModel)pcProperties.FirstOrDefault(x => x.PropertyName == "StartedTime");
			_startTimeCell.ValueChanged += StartTimeChangedAction;

			_endTimeCell = (EntityDateTimeCellViewModel)pcProperties.FirstOrDefault(x => x.PropertyName == "EndedTime");
			_endTimeCell.ValueChanged += StopTimeChangedAction;

            // Each optional cell below is wired only when its visibility entry and, where checked,
            // the user's rights allow it. Otherwise its field stays null, which OnViewDisappearing
            // and ReleaseManagedResources test before unsubscribing. Repair item, order segment,
            // pay type, cost type and comments edits all go through OrderLineChangedAction.
            var craftLaborStatusRepairOpSegmentCell = _visibilitySettings.Where(x => x.EntityType == "OrderLine" && x.FieldName == "RepairItemId").FirstOrDefault();
            if (PermissionManager.Instance.HasRight<RepairItem>(RightAction.View, RightState.InProgress | RightState.New | RightState.Any) && craftLaborStatusRepairOpSegmentCell.GetShowOnMobile(true))
            {
                _repairItemCell = pcProperties.FirstOrDefault(x => x.PropertyName == "RepairItemId");
                _repairItemCell.ValueChanged += OrderLineChangedAction;
            }

            if (_visibilitySettings.Where(x => x.EntityType == "OrderLine" && x.FieldName == "OrderSegmentId").FirstOrDefault().GetShowOnMobile(true) &&
                PermissionManager.Instance.HasRight<OrderSegment>(RightAction.Add))
            {
                _orderSegmentCell = pcProperties.FirstOrDefault(x => x.PropertyName == "OrderSegmentId");
				_orderSegmentCell.ValueChanged += OrderLineChangedAction;
			}

            if (_visibilitySettings.Where(x => x.EntityType == "ActualTime" && x.FieldName == "LaborCodeId").FirstOrDefault().GetShowOnMobile(true))
            {


                _laborCodeCell = pcProperties.FirstOrDefault(x => x.PropertyName == "LaborCodeId");
				_laborCodeCell.ValueChanged += LaborCodeChangedAction;
			}

            // Pay type and cost type pass false to GetShowOnMobile, where the other fields pass
            // true.
            if (_visibilitySettings.Where(x => x.EntityType == "OrderLine" && x.FieldName == "PayTypeId").FirstOrDefault().GetShowOnMobile(false))
            {
                _payTypeCell = pcProperties.FirstOrDefault(x => x.PropertyName == "PayTypeId");
				_payTypeCell.ValueChanged += OrderLineChangedAction;
			}

            if (_visibilitySettings.Where(x => x.EntityType == "OrderLine" && x.FieldName == "SMCostTypeId").FirstOrDefault().GetShowOnMobile(false))
            {
                _smCostTypeCell = pcProperties.FirstOrDefault(x => x.PropertyName == "SMCostTypeId");
				_smCostTypeCell.ValueChanged += OrderLineChangedAction;
			}

			// The craft, labor class and comments cells are wired only under the IsVista setting.
			// Craft and labor class also need the CRAFT_AND_LABOR_CLASS add right on punch clocks.
			if (SettingsAbstraction.Instance.IsVista)
			{
				if (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Add, "CRAFT_AND_LABOR_CLASS"))
				{
					_useServiceTechDefaultCraftClassCell = (EntityBoolCellViewModel)pcProperties.FirstOrDefault(x => x.PropertyName == "UseServiceTechDefaultCraftClass");
					_useServiceTechDefaultCraftClassCell.ValueChanged += UseServiceTechDefaultCraftClassChangedAction;

					_craftIdCell = (EntityPickerViewModel<Craft>)pcProperties.FirstOrDefault(x => x.PropertyName == "CraftId");
					_craftIdCell.ValueChanged += CraftIdChangedAction;

					_laborClassIdCell = (EntityPickerViewModel<LaborClass>)pcProperties.FirstOrDefault(x => x.PropertyName == "LaborClassId");
					_laborClassIdCell.ValueChanged += LaborClassIdChangedAction;
                }

                if (_visibilitySettings.Where(x => x.EntityType == "OrderLine" && x.FieldName == "Notes").FirstOrDefault().GetShowOnMobile(true))
                {
                    _commentsCell = pcProperties.FirstOrDefault(x => x.PropertyName == "Comments");
                    _commentsCell.ValueChanged += OrderLineChangedAction;
                }
			}

            // The elapsed-time cell is kept in _durationCell so UpdateDuration and UpdateCells can
            // refresh it later.
            pcProperties.Add(_durationCell = (EntityStringDisplayCellViewModel)GetTimeElapsedCell(_punchClock));

            // && binds tighter than ||, so this means: the base edit rule holds, and the user has
            // either the full edit right or the in-progress edit right while the clock is not
            // stopped. Example: a user with only the in-progress right can edit these fields
            // before the stop but not after it.
            var allowEditUserDefinedFields = allowEditWithRights && (
                    PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit)
                    || PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, RightState.InProgress) && !_punchClock.TimerStopped);

            // The UDF cells are kept in _udfCells so their handlers can be removed later. The last
            // argument reads _punchClock each time it is called and reports whether the clock is
            // still not stopped.
            pcProperties.AddRange(_udfCells = (await _punchClock.UserDefinedCellViewModels("ServiceTech", "", !allowEditUserDefinedFields, _visibilitySettings, () => !_punchClock.TimerStopped)).ToList());

            foreach (var udfCell in _udfCells)
            {
                udfCell.ValueChanged+=UdfOnValueChanged;
            }

            return base.CreateSection(LLR.Instance.MobileDetailsKey, pcProperties);
        }


        private async Task<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>> GetServiceTechCells()
        {
            var key = LLR.Instance.MobileServiceTechniciansKey;
            // Builds one entity cell per tech entry, newest first, as GetTechEntries orders them.
            var list = (await GetTechEntries(_punchClockId)).Select(x => GetServiceTechCellViewModel(x, _punchClock)).ToList<ICellViewModel>();
            var section = base.CreateSection(key, new List<ICellViewModel>(list));

            // Techs can be added only while the clock has not been stopped. A stopped clock's
            // section has neither the add icon nor the add command.
            if (!_punchClock.TimerStopped)
            {
                section.Icon = FontIconHelper.Instance.Add;
                section.PrimaryCommand = new AsyncRelayCommand(AddTech);
            }
            return section;
        }

		private static Task<List<PunchClockTechEntry>> GetTechEntries(int pcId, List<string> pcteProperties = null)
		{
			// Entries with no ServiceTechId are left out, and the rest come newest first by
			// CreatedDateTime.
			string techQuery = $"SELECT * FROM {nameof(PunchClockTechEntry)} " +
			                   $"WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {pcId} " +
			                   $"AND {nameof(PunchClockTechEntry.ServiceTechId)} IS NOT NULL " +
			                   $"ORDER BY {nameof(PunchClockTechEntry.CreatedDateTime)} DESC";

			return DM.CDB.QueryAsync<PunchClockTechEntry>(string.Format(techQuery));
		}

		/// <summary>
		/// Creates the view model for the timer's duration
		/// </summary>
		/// <param name="pc">Punch Clock cell model</param>
		/// <returns>The string display cell containing the time elapsed</returns>
		protected IPropertyCellViewModel GetTimeElapsedCell(PunchClock pc)
		{
			DateTime startTime = pc.StartedTime ?? DateTime.UtcNow;
			TimeSpan duration = pc.GetDuration();
			// A clock that was never started shows dashes. Otherwise hours are the floor of
			// TotalHours, so they can pass 24. Example: 26 h 5 min 7 s gives TotalHours 26.085 and
			// the text 26h:05m:07s.
			string displayText = (!pc.TimerRunning && !pc.TimerStopped) ? "--:--:--" : $"{Convert.ToInt32(Math.Floor(duration.TotalHours)):D2}h:{duration.Minutes:D2}m:{duration.Seconds:D2}s";
			EntityUpdateableStringDisplayCellViewModel cell = CellProvider.Instance.GetUpdateableStringDisplay(null, displayText, LLR.Instance.MobileElapsedTimeKey);
			cell.TextSize = 25;
			// UpdateTimeElapsedCell starts a live timer only when the clock is running, so a
			// stopped clock keeps the fixed text computed here.
			UpdateTimeElapsedCell(pc, cell);
			return cell;
		}

		/// <summary>
		/// Updates a time elapsed cell every second as long as the model's timer is still running and not stopped
		/// </summary>
		/// <param name="pc">Punch Clock model</param>
		/// <param name="cell">String display cell containing the time elapsed</param>
		protected void UpdateTimeElapsedCell(PunchClock pc, EntityStringDisplayCellViewModel cell)
		{
			// The copy holds only the start time. Each tick sets its end to now, so GetDuration
			// returns the time elapsed since the start.
			PunchClock dummy = new PunchClock { StartedTime = pc.StartedTime ?? DateTime.UtcNow };
			if (pc.TimerRunning)
			{
				// A per-timer value compared with the shared _timerCount to decide whether this
				// timer is still the current one.
				var timerHash = 0;
				Device.StartTimer(TimeSpan.FromSeconds(1), () =>
				{
					// The first tick of a new timer resets the shared counter, so an older timer
					// whose own value is now higher stops at its next tick. Example: timer A
					// stands at 3 with count 3; timer B's first tick sets the count to 0 and then
					// 1; A's next tick sees 3 > 1 and returns false.
					if (timerHash == 0)
					{
						_timerCount = 0;
					}

					// Returning false ends the Device timer. This is how the reset to 0 in
					// OnViewDisappearing and to -1 in ExecuteStopCommand stops a timer that has
					// ticked at least once.
					if (timerHash > _timerCount)
					{
						return false;
					}

					if (timerHash == int.MaxValue)
					{
						timerHash = 0;
					}

					_timerCount++;
					dummy.EndedTime = DateTime.UtcNow;
					TimeSpan tsTimeElapsed = dummy.GetDuration();
					string cellText = $"{Convert.ToInt32(Math.Floor(tsTimeElapsed.TotalHours)):D2}h:{tsTimeElapsed.Minutes:D2}m:{tsTimeElapsed.Seconds:D2}s";
					cell.Value = cellText;
					timerHash = _timerCount;

					// The timer also ends once the clock instance it was given reports
					// TimerStopped.
					return !pc.TimerStopped;
				});
			}
		}

		/// <summary>
		/// Retrieves the view model for <see cref="PunchClockTechEntry"/> at a service tech cell
		/// </summary>
		/// <param name="e">Punch Clock Tech Entry model</param>
		/// <param name="pc">Punch Clock model</param>
		/// <returns>The service tech entry cell containing a title and an image</returns>
		protected EntityCellViewModel GetServiceTechCellViewModel(PunchClockTechEntry e, PunchClock pc)
		{
			// The entry's Id is passed first, and OnBaseViewModelSelected later loads a tech entry
			// by the selected cell's EntityId. Deleting is offered only before the clock is
			// stopped and runs DeleteServiceTechLaborLine.
			return CellProvider.Instance.GetEntityCellViewModel(e.Id, e.ServiceTechNumber, e.ServiceTechName, ImagesHelper.Instance.User, ecvm =>
			{
				ecvm.CanDelete = !pc.TimerStopped;
				ecvm.ItemTypeString = "tech entry";
				ecvm.DeletePromptString = LLR.Instance.MobileRemoveTechFromPunchClock;
				ecvm.DeleteTask = ItemDeletionHelper.Instance.DeleteServiceTechLaborLine;
			});
		}

		/// <summary>
		/// Button to start the punch clock
		/// </summary>
		/// <param name="token">cancellation token</param>
		/// <example>Punch Clock Start Button</example>
		private async Task ExecuteStartCommand(CancellationToken token = default(CancellationToken))
		{
			// StartPunchClockById returns the clock even when the start was refused, so the flags
			// below then just reflect its unchanged state.
			PunchClock pc = await StartPunchClockById(_punchClockId);
			StartButtonVisible = !pc.TimerRunning && !pc.TimerStopped;
			StopButtonVisible = pc.TimerRunning;
			ShowButtonBar = !pc.TimerStopped;

			// Refreshes the start cell and starts a new elapsed-time timer, but only when the
			// clock now has a started date.
			UpdateCells(pc);
		}

		/// <summary>
		/// Button to kick off updating order lines/actual times with punch clock if needed
		/// and stopping the timer from running
		/// </summary>
		/// <param name="token">cancellation token</param>
		private async Task ExecuteStopCommand(CancellationToken token = default(CancellationToken))
		{
			// The clock is reloaded here, so the timer's own instance does not see the
			// TimerStopped set below. Setting _timerCount to -1 is what ends that timer.
			PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
			if (await CanStopPunchClock(pc, true))
			{
				// Set the punchclock to stopped
				pc.EndedTime = DateTime.UtcNow;
				pc.PunchClockStoppedDateTime = DateTime.UtcNow;
				pc.TimerRunning = false;
				pc.TimerStopped = true;
				// The end location is filled in before the update, so it is saved together with
				// the stopped state.
				await SetPunchClockEndLocationData(pc);

				await DM.CDB.UpdateAsync(pc);
                // Labor items are created after the stopped clock is saved. CreateLaborItems then
                // replaces its start and end with rounded values and saves it again.
                List<PunchClockTechEntry> techList = await GetTechEntries(pc.Id);
				await CreateLaborItems(pc, techList);

                // Unlike EndPunchClock, this path adds no appointment status values and passes no
                // status to CreateLaborItems. It shows the notification only with the ACTUAL_TIME
                // edit right.
                if (PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, "ACTUAL_TIME"))
                {
                    await PunchClockLocalNotification(LocalNotificationIds.PunchClockEnd, LLR.Instance.MobilePunchClockStopped, LLR.Instance.MobilePunchClockModifyStartAndEndTime);
                }

				_timerCount = -1;
			}

			// When CanStopPunchClock refused, the clock is still running, so the bar and the stop
			// button stay visible. Reload(false) then rebuilds the sections from the stored state.
			ShowButtonBar = !pc.TimerStopped;
			StartButtonVisible = !pc.TimerRunning && !pc.TimerStopped;
			StopButtonVisible = !pc.TimerStopped;

			await Reload(false);
        }

        protected override async Task ExecuteDeleteCommand(CancellationToken token = default(CancellationToken))
        {
            PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
            bool deleteLabor = false;
            // Deleting labor records is offered only for a stopped clock, because CreateLaborItems
            // creates those records when a clock stops.
            if (pc.TimerStopped)
            {
                deleteLabor = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobilePunchClockStopped,
                    LLR.Instance.MobileDeleteLaborRecords, LLR.Instance.Yes, LLR.Instance.No);
            }

            var models = new List<ISQLiteModel>();

            var pcTechEntries = await GetTechEntries(pc.Id);

            // Order lines are found through the tech entries' OrderLineId, and actual times
            // through those lines. Both are deleted here, and the lines are also added to the
            // batch deleted below.
            if (deleteLabor)
            {
                var ols = await DM.CDB.QueryAsync<OrderLine>(@"SELECT * From OrderLine WHERE Id IN (" +
                   string.Join(", ", pcTechEntries.Select(x => x.OrderLineId)) + ")");

                var ats = await DM.CDB.QueryAsync<ActualTime>(@"SELECT * FROM ActualTime WHERE ActualOrderLineId IN (" +
                    string.Join(", ", ols.Select(x => x.Id)) + ")");

                await DM.CDB.DeleteModelsAsync(ols);
                await DM.CDB.DeleteModelsAsync(ats);

                models.AddRange(ols);
            }

            models.AddRange(pcTechEntries);
            models.Add(pc);

            // The tech entries and the clock are deleted in one call after the optional labor
            // deletion. Only then is the page popped.
            await DM.CDB.DeleteAllAsync(models);

            await FormsNavigator.Instance.PopPageAsync(false);
        }

		#endregion

		#region Event Handlers

		/// <summary>
		/// Starts or stops PC if PC is enabled and updates the clock timer.
		/// </summary>
		/// <param name="pccvm">Punch Clock cell model</param>
		public static async Task ToggleTimerRunning(PunchClockCellViewModel pccvm)
		{
			// Static, so list pages can toggle a clock from its cell without opening this page.
			PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(pccvm.EntityId);

			// A running clock is ended with alerts on, and its cell is then moved to stopped. A
			// clock that was already stopped matches neither branch, and nothing happens.
			if (pc.TimerRunning)
			{
				await EndPunchClock(pc, true);
				pccvm.TransitionToStopped(pc);
			}
			else if (!pc.TimerRunning && !pc.TimerStopped)
			{
				// The block below runs only when starting completed without a fault. When other
				// clocks were stopped to start this one, their list cells are moved to stopped and
				// the shared id list is cleared.
				await StartPunchClock(pc);
				{
					if (pc.TimerRunning)
					{
						pccvm.TransitionToStarted(pc);
						if (_recentlyClosedPunchClockIds?.Any() == true)
						{
							IEnumerable<PunchClockCellViewModel> cellModels = Enumerable.Empty<PunchClockCellViewModel>();
							// Only the static pcDictionary of the list page currently shown is
							// searched. On any other page no cells change, but the id list is
							// still cleared.
							if (FormsNavigator.Instance.CurrentPage?.BindingContext is PunchClockListViewModel)
							{
								cellModels = PunchClockListViewModel.pcDictionary.Keys.Where(pcc => _recentlyClosedPunchClockIds.Contains(pcc.EntityId));
							}
							else if (FormsNavigator.Instance.CurrentPage?.BindingContext is GlobalPunchClockListViewModel)
							{
								cellModels = GlobalPunchClockListViewModel.pcDictionary.Keys.Where(pcc => _recentlyClosedPunchClockIds.Contains(pcc.EntityId));
							}

							foreach (var cell in cellModels)
							{
								var model = await DM.CDB.FindAsync<PunchClock>(punchclock => punchclock.Id == cell.EntityId);
								cell.TransitionToStopped(model);
							}

							_recentlyClosedPunchClockIds = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the punch clock start time has a time.
		/// </summary>
		/// <param name="pc">Punch Clock model</param>
		/// <returns>returns true to start or restart the timer, or false if it has no time</returns>
		protected virtual async Task<bool> ValidateStartTime(PunchClock pc)
		{
			// After a false result, the caller reloads the page so the corrected time shows.
			if (!pc.StartedTime.HasValue)
			{
				await FormsDialoger.Instance.DisplayAlert(
					LLR.Instance.MobileStartTimeRequiredTitlePunchClock,
					LLR.Instance.MobileStartTimeRequiredDescriptionPunchClock,
					LLR.Instance.Ok);

				// A missing start is replaced by EndedTime and saved at once, so the stored clock
				// does not keep the rejected value.
				pc.StartedTime = pc.EndedTime;
				await DM.CDB.InsertOrUpdateAsync(pc);
				return false;
			}

			// Both times are compared after UtcToLocal. Example: a start of 10:00 with an end of
			// 09:30 fails this check, and the start is set back to 09:30.
			if (pc.EndedTime != null && pc.EndedTime.UtcToLocal() < pc.StartedTime.UtcToLocal())
			{
				await FormsDialoger.Instance.DisplayAlert(
					LLR.Instance.MobileInvalidStartTimeTitlePunchClock,
					LLR.Instance.MobileInvalidStartTimeDescriptionPunchClock,
					LLR.Instance.Ok);

				pc.StartedTime = pc.EndedTime;
				await DM.CDB.InsertOrUpdateAsync(pc);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether the punch clock end time has a time.
		/// </summary>
		/// <param name="pc">Punch Clock model</param>
		/// <returns>returns true to end or re-stop the timer, or false if it has no time</returns>
		protected virtual async Task<bool> ValidateStopTime(PunchClock pc)
		{
			// Mirrors ValidateStartTime: a missing or earlier end is replaced by StartedTime and
			// saved, and false makes the caller reload. Example: start 10:00 and end 09:30 moves
			// the end to 10:00, which leaves a zero-length span.
			if (!pc.EndedTime.HasValue)
			{
				await FormsDialoger.Instance.DisplayAlert(
					LLR.Instance.MobileEndTimeRequiredTitlePunchClock,
					LLR.Instance.MobileEndTimeRequiredDescriptionPunchClock,
					LLR.Instance.Ok);

				pc.EndedTime = pc.StartedTime;
				await DM.CDB.InsertOrUpdateAsync(pc);
				return false;
			}

			if (pc.EndedTime.UtcToLocal() < pc.StartedTime.UtcToLocal())
			{
				await FormsDialoger.Instance.DisplayAlert(
					LLR.Instance.MobileInvalidEndTimeTitlePunchClock,
					LLR.Instance.MobileInvalidEndTimeDescriptionPunchClock,
					LLR.Instance.Ok);

				pc.EndedTime = pc.StartedTime;
				await DM.CDB.InsertOrUpdateAsync(pc);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Validates the stop time inputted by the user and updates the stop timer accordingly
		/// </summary>
		/// <param name="o"></param>
		/// <param name="eventArgs"></param>
		private void StopTimeChangedAction(object o, EventArgs eventArgs)
		{
			// Event handlers return void, so each one hands its async work to AsyncHelper.RunAsync
			// instead of awaiting it.
			AsyncHelper.RunAsync(StopTimeChangedActionAsync);
		}

		/// <summary>
		/// Validates the start time inputted by the user and updates the stop time, start time and duration accordingly
		/// </summary>
		/// <param name="o"></param>
		/// <param name="eventArgs"></param>
		private void StartTimeChangedAction(object o, EventArgs eventArgs)
		{
			AsyncHelper.RunAsync(StartTimeChangedActionAsync);
		}

		/// <summary>
		/// Updates order lines associated to a punch clock with applicable updates
		/// </summary>
		/// <param name="o"></param>
		/// <param name="eventArgs"></param>
		private void OrderLineChangedAction(object o, EventArgs eventArgs)
		{
            // Any order-line field change re-copies every tracked field from the stored clock, not
            // only the field that changed.
            AsyncHelper.RunAsync(UpdateOrderLines, _punchClockId);
		}

		/// <summary>
		/// Updates order lines associated to a punch clock with applicable updates
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private void LaborCodeChangedAction(object sender, EventArgs eventArgs)
		{
			AsyncHelper.RunAsync(LaborCodeChangedAsync);
		}

        /// <summary>
        /// Tracks changes to user defined fields so we can make appropriate changes to
        /// Actual Time Entries / Order Lines. But only after this Punch Clock is stopped.
        /// There were issues with the Udf's being created for each entry, but none needed
        /// to be updated while the Clock is on.
        /// </summary>
        /// <param name="sender">Cell who's Value Changed event fired.</param>
        /// <param name="eventArgs">null</param>
        private void UdfOnValueChanged(object sender, EventArgs eventArgs)
        {
            // Changes made while the clock runs are dropped. The order lines and actual times they
            // would be copied to are linked to the tech entries only when CreateLaborItems runs at
            // the stop.
            if (!_punchClock.TimerStopped)
            {
                // Intentionally empted.
                // * Do NOT try to move this code over one step to the AsyncHelper call.
                return;
            }
            AsyncHelper.RunAsync(UdfOnValueChangedAsync, sender);
        }

        /// <summary>
        /// Tracks changes to user defined fields so we can make appropriate changes to
        /// Actual Time Entries / Order Lines.
        /// </summary>
        /// <param name="sender">Cell who's Value Changed event fired.</param>
        private async Task UdfOnValueChangedAsync(object sender)
        {
            // Only property cells carry the UserDefinedFieldId and PropertyName used below, so any
            // other sender is ignored.
            if (!(sender is IPropertyCellViewModel cell))
            {
                return;
            }

            // The field's TableName decides whether the value goes to the order lines, to the
            // actual times, or to neither.
            var uDef = await DM.CDB.Table<UserDefinedField>().Where(x => x.Id == cell.UserDefinedFieldId).FirstOrDefaultAsync();
            string TableName = uDef.TableName;

            List<LocalChange> lcs = new List<LocalChange>();

            object propertyValue;
            // Picker cells store the selected object's Id rather than the object. Other cells
            // store their raw value.
            if (cell is IPickerCellViewModel)
            {
                propertyValue = cell.GetPropertyValue<Pelravel.Common.Models.IIdentifiableObject>()?.Id;
            }
            else
            {
                propertyValue = cell.GetPropertyValue();
            }

            if (TableName == nameof(OrderLine))
            {
                var ols = await GetOrderLines(_punchClockId);

                foreach (var l in ols)
                {
                    // The value replaces an existing key or is added as a new one, so each record
                    // ends up holding the new value either way.
                    if (l.UserDefinedValuesFromServer.ContainsKey(cell.PropertyName))
                    {
                        l.UserDefinedValuesFromServer[cell.PropertyName] = propertyValue;
                    }
                    else
                    {
                        l.UserDefinedValuesFromServer.Add(cell.PropertyName, propertyValue);
                    }

                    // The old value is logged as null, because the previous value is not read.
                    LocalChange localChange = CreateLocalChange(l, cell.PropertyName, null, propertyValue);
                    lcs.Add(localChange);
                }

                await DM.CDB.UpdateAllAsync(ols);
            }

            if (TableName == nameof(ActualTime))
            {
                var ats = await GetAts(_punchClockId);

                foreach (var a in ats)
                {
                    if (a.UserDefinedValuesFromServer.ContainsKey(cell.PropertyName))
                    {
                        a.UserDefinedValuesFromServer[cell.PropertyName] = propertyValue;
                    }
                    else
                    {
                        a.UserDefinedValuesFromServer.Add(cell.PropertyName, propertyValue);
                    }

                    LocalChange localChange = CreateLocalChange(a, cell.PropertyName, null, propertyValue);
                    lcs.Add(localChange);
                }

                await DM.CDB.UpdateAllAsync(ats);
            }

            // The LocalChange rows are saved in the background after the records themselves are
            // updated.
            AsyncHelper.RunAsync(SaveLocalChanges, lcs);
        }

        /// <summary>
        /// Validates the stop time inputted by the user and updates the stop timer accordingly
        /// </summary>
        private async Task StopTimeChangedActionAsync()
		{
			PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
			// ValidateStopTime has already corrected and saved an invalid time. The reload shows
			// that corrected value.
			if (!await ValidateStopTime(pc))
			{
				await Reload(false);
				return;
			}

			// The ActualTime and OrderLine are only timed when the timer is stopped
			if (!pc.TimerStopped)
			{
				return;
            }

            // Refreshes the duration cell and then copies the times and hours to the labor
            // records.
            await UpdateDuration(pc);
        }

		/// <summary>
		/// Validates the start time inputted by the user and updates the stop time, start time and duration accordingly
		/// </summary>
		private async Task StartTimeChangedActionAsync()
		{
			PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
			if (!await ValidateStartTime(pc))
			{
				await Reload(false);
				return;
			}

		    // The ActualTime and OrderLine are only timed when the timer is stopped
		    if (!pc.TimerStopped)
		    {
		        return;
		    }

		    await UpdateDuration(pc);
		}

		/// <summary>
		/// Updates order lines associated to a punch clock with applicable updates
		/// </summary>
		private async Task LaborCodeChangedAsync()
		{
			PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
			// A running clock is ignored here. UpdateLaborRecords runs only for a stopped one.
			if (!pc.TimerStopped)
			{
				return;
            }

            await UpdateLaborRecords(pc);
        }

        /// <summary>
        /// Updates the duration of the PunchClock View Model, updates the ActualTime and OrderLine associated to the
        /// PunchClock, and is refreshed every second for real-time updates
        /// </summary>
        private async Task UpdateDuration(PunchClock pc)
        {
            // Uses the same format as GetTimeElapsedCell. Example: 1 h 20 min 5 s shows as
            // 01h:20m:05s.
            var ts = pc.GetDuration();
            _durationCell.Value = $"{Convert.ToInt32(Math.Floor(ts.TotalHours)):D2}h:{ts.Minutes:D2}m:{ts.Seconds:D2}s";
            await UpdateLaborRecords(pc);
        }

        /// <summary>
        /// Updates <see cref="OrderLine"/> with proper updates associated to <see cref="PunchClock"/> based off update happened on <see cref="ServiceTechPage"/>
        /// Will match order segment, repair op, and/or craft-and-class changes based off what is associated to punch clock
        /// </summary>
        /// <param name="punchClockId"></param>
        private static async Task UpdateOrderLines(int punchClockId)
		{
            // Compares the fields one by one. Each difference is logged as a LocalChange with the
            // line's old value and the clock's new value, and then the line is changed.
            PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(punchClockId);
			var ols = await GetOrderLines(punchClockId);
			List<LocalChange> lcs = new List<LocalChange>();

			foreach (var ol in ols)
			{
				if (ol.OrderSegmentId != pc.OrderSegmentId)
				{
					lcs.Add(CreateLocalChange(ol, nameof(ol.OrderSegmentId), ol.OrderSegmentId, pc.OrderSegmentId));
					ol.OrderSegmentId = pc.OrderSegmentId;
				}

				// A changed repair item re-checks labor coverage on the line. When the repair item
				// was cleared, the covered price is updated as well.
				if (ol.RepairItemId != pc.RepairItemId)
				{
					lcs.Add(CreateLocalChange(ol, nameof(ol.RepairItemId), ol.RepairItemId, pc.RepairItemId));
					ol.RepairItemId = pc.RepairItemId;
					await EntityCreator.CheckCoverage(ol, Coverage.Labor);
					if (!ol.RepairItemId.HasValue)
					{
						await EquipmentRepairItemHelper.Instance.UpdateCoveredOrderLinePrice(ol, false);
					}
				}

				if (ol.PayTypeId != pc.PayTypeId)
				{
					lcs.Add(CreateLocalChange(ol, nameof(ol.PayTypeId), ol.PayTypeId, pc.PayTypeId));
					ol.PayTypeId = pc.PayTypeId;
				}

				if (ol.SMCostTypeId != pc.SMCostTypeId)
				{
					lcs.Add(CreateLocalChange(ol, nameof(ol.SMCostTypeId), ol.SMCostTypeId, pc.SMCostTypeId));
					ol.SMCostTypeId = pc.SMCostTypeId;
				}

				if (ol.Notes != pc.Comments)
				{
					lcs.Add(CreateLocalChange(ol, nameof(ol.Notes), ol.Notes, pc.Comments));
					ol.Notes = pc.Comments;
				}
			}

			// All lines are saved in one call, followed by the LocalChange rows in the background.
			await DM.CDB.InsertOrReplaceAllAsync(ols);
			AsyncHelper.RunAsync(SaveLocalChanges, lcs);
		}

		/// <summary>
		/// Adjust the craft and labor class to use the craft and class defaults allowed by the service tech
		/// </summary>
		private async void UseServiceTechDefaultCraftClassChangedAction(object sender, EventArgs e)
		{
			PunchClock punchClock = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);
			// Comparing with true treats a null value as false.
			bool useServiceTechDefaults = punchClock.UseServiceTechDefaultCraftClass == true;

			// With the defaults on, both the craft and the labor class pickers are disabled. With
			// them off, the labor class picker is enabled only when it has at least one item.
			_craftIdCell.IsEnabled = !useServiceTechDefaults;
			_laborClassIdCell.IsEnabled = !useServiceTechDefaults && (_laborClassIdCell.Items?.Count > 0);

			// After a stop, each order line gets its craft and labor class set again from the
			// clock.
			if (punchClock.TimerStopped)
			{
				List<OrderLine> ols = await GetOrderLines(punchClock.Id);
				foreach (var ol in ols)
				{
					await EntityCreator.SetCraftAndLaborClassOnOrderLines(punchClock, ol);
				}
			}
		}

		/// <summary>
		/// Adjust the labor class options to ones allowed by this craft
		/// </summary>
		private async void CraftIdChangedAction(object sender, EventArgs e)
		{
			// The current selections are read before the labor class selection is cleared. A
			// negative index means nothing is selected and gives null.
			Craft currentCraft = _craftIdCell.SelectedIndex < 0 ? null : _craftIdCell.Items[_craftIdCell.SelectedIndex];
			LaborClass currentLaborClass = _laborClassIdCell.SelectedIndex < 0 ? null : _laborClassIdCell.Items[_laborClassIdCell.SelectedIndex];
			
			_laborClassIdCell.SelectedIndex = -1;
			// When no craft is selected, a null code number is passed.
			List<LaborClass> items = await DM.CDB.GetLaborClassesForPunchClock(currentCraft?.CodeNumber);

			_laborClassIdCell.Items = items;

			// An empty result gets a single null entry, so index 0 below is always within range.
			if (items.Count == 0)
			{
				items.Add(null);
			}

			await Task.Delay(300);

			// A labor class with the same CodeNumber as before stays selected; otherwise the first
			// item is chosen. Example: if the old class matches item 2 of the new list,
			// SelectedIndex becomes 2; with no match it becomes 0.
			if (currentLaborClass == null || items.First() == null)
			{
				_laborClassIdCell.SelectedIndex = 0;
			}
			else
			{
				var matchingLaborClass = items.FirstOrDefault(x => x.CodeNumber == currentLaborClass.CodeNumber);
				_laborClassIdCell.SelectedIndex = matchingLaborClass == null ? 0 : items.IndexOf(matchingLaborClass);
			}

			_laborClassIdCell.IsEditable = (items?.Count > 0);
		}

		/// <summary>
		/// Update the order lines to match the labor class selection
		/// </summary>
		private async void LaborClassIdChangedAction(object sender, EventArgs e)
		{
			// Runs the same re-apply as UseServiceTechDefaultCraftClassChangedAction, and only for
			// a stopped clock.
			PunchClock pc = await DM.CDB.GetByIdAsync<PunchClock>(_punchClockId);

			if (pc.TimerStopped)
			{
				List<OrderLine> ols = await GetOrderLines(pc.Id);
				foreach (var ol in ols)
				{
					await EntityCreator.SetCraftAndLaborClassOnOrderLines(pc, ol);
				}
			}
		}

		/// <summary>
		/// Updates <see cref="ActualTime"/> and <see cref="OrderLine"/> associated to the <see cref="PunchClock"/> chosen.
		/// Will update timer to reflect the start and end times chosen and loop through the technicians on the punch clock.
		/// </summary>
		/// <param name="pc">The punchClock Model</param>
		private static async Task UpdateLaborRecords(PunchClock pc)
		{
			List<OrderLine> ols = await GetOrderLines(pc.Id);
			List<ActualTime> ats = await GetAts(pc.Id);
			List<LocalChange> lcs = new List<LocalChange>();

			// Hours are rounded to two decimals. Example: 1 h 20 min is 1.3333 h and is stored as
			// 1.33.
			double duration = Math.Round(pc.GetDuration().TotalHours, 2);

			foreach (var at in ats)
			{
				// Each actual time is paired with its order line through ActualOrderLineId.
				OrderLine ol = ols.FirstOrDefault(x => x.Id == at.ActualOrderLineId);

				// The full date and time are compared, so a change of date alone is also recorded
				// and copied to the time entry.
				if (at.StartDateTime.HasValue && at.StartDateTime.Value != pc.StartedTime.Value)
				{
					// The LocalChange values treat an Unspecified kind as UTC, while the record
					// itself gets pc.StartedTime unchanged. The start is updated only when the
					// actual time already has one, and the same holds for the end below.
					DateTime? oldStartDateTime = at.StartDateTime?.Kind == DateTimeKind.Unspecified ? (DateTime?)DateTime.SpecifyKind(at.StartDateTime.Value, DateTimeKind.Utc) : (DateTime?)at.StartDateTime;
					DateTime? newStart = pc.StartedTime?.Kind == DateTimeKind.Unspecified ? (DateTime?)DateTime.SpecifyKind(pc.StartedTime.Value, DateTimeKind.Utc) : (DateTime?)pc.StartedTime;
					lcs.Add(CreateLocalChange(at, nameof(at.StartDateTime), oldStartDateTime, newStart));
					at.StartDateTime = pc.StartedTime;
				}

				if (at.EndDateTime.HasValue && at.EndDateTime.Value != pc.EndedTime.Value)
				{
					DateTime? oldEndDateTime = at.EndDateTime?.Kind == DateTimeKind.Unspecified ? (DateTime?)DateTime.SpecifyKind(at.EndDateTime.Value, DateTimeKind.Utc) : (DateTime?)at.EndDateTime;
					DateTime? newEnd = pc.EndedTime?.Kind == DateTimeKind.Unspecified ? (DateTime?)DateTime.SpecifyKind(pc.EndedTime.Value, DateTimeKind.Utc) : (DateTime?)pc.EndedTime;
					lcs.Add(CreateLocalChange(at, nameof(at.EndDateTime), oldEndDateTime, newEnd));
					at.EndDateTime = pc.EndedTime;
				}

				// When either hours field differs, both are logged and both are set to the rounded
				// duration.
				if (at.TotalHours != duration || at.RepairTime != duration)
				{
					lcs.Add(CreateLocalChange(at, nameof(at.RepairTime), at.RepairTime, duration));
					lcs.Add(CreateLocalChange(at, nameof(at.TotalHours), at.TotalHours, duration));
					at.RepairTime = duration;
					at.TotalHours = duration;
				}

				if (at.LaborCodeId != pc.LaborCodeId)
				{
					lcs.Add(CreateLocalChange(at, nameof(at.LaborCodeId), at.LaborCodeId, pc.LaborCodeId));
					at.LaborCodeId = pc.LaborCodeId;
				}

				// Prepare critical updates against the local data
				List<ActualTime> tempAts = await DM.CDB.Table<ActualTime>().Where(x => x.ActualOrderLineId == ol.Id).ToListAsync();

				// The stored copy of this actual time is swapped for the in-memory one, so the sum
				// uses the new hours. Example: a line with stored times of 1.5 and 0.75, where
				// this one (the 0.75) is now 2.0, gets a Quantity of 3.5.
				tempAts.RemoveAll(x => x.Id == at.Id);
				tempAts.Add(at);

				var olQuantity = tempAts.Where(x => x.ActualOrderLineId == ol.Id).Sum(x => x.TotalHours);

				// A LocalChange for Quantity is logged only for lines with a positive Id, but
				// Quantity itself is set either way.
				if (ol.Id > 0)
				{
					lcs.Add(CreateLocalChange(ol, nameof(ol.Quantity), ol.Quantity, olQuantity));
				}

                ol.Quantity = olQuantity;

                if (SettingsAbstraction.Instance.IsVista)
				{
					// Under IsVista the promise date becomes the local calendar date of the start,
					// stored as midnight with a UTC kind. Example: a start at 03:00 UTC in a zone
					// five hours behind falls on the previous local day, and that day becomes the
					// promise date.
					DateTime pcDate = DateTime.SpecifyKind(pc.StartedTime.GetValueOrDefault().ToLocalTime().Date, DateTimeKind.Utc);

					if (pcDate != ol.PromiseDate.GetValueOrDefault().Date)
					{
						if (ol.Id > 0)
						{
							lcs.Add(CreateLocalChange(ol, nameof(ol.PromiseDate), ol.PromiseDate, pcDate));
						}
						ol.PromiseDate = pcDate;
					}
				}
			}

			// Actual times and order lines are saved in one call, followed by the LocalChange rows
			// in the background.
			List<ISQLiteModel> models = new List<ISQLiteModel>();
			models.AddRange(ats);
			models.AddRange(ols);

			await DM.CDB.InsertOrReplaceAllAsync(models);
			AsyncHelper.RunAsync(SaveLocalChanges, lcs);
		}

		/// <summary>
		/// Gets an order line based off matching <see cref="PunchClock.Id"/> to <see cref="PunchClockTechEntry.PunchClockId"/>
		/// </summary>
		/// <param name="punchClockId">PunchClock Id</param>
		/// <returns>OrderLines associated to the punch clock entity.</returns>
		private static Task<List<OrderLine>> GetOrderLines(int punchClockId)
        {
            // Order lines are reached through the OrderLineId of the clock's tech entries, and
            // lines flagged IsDeleted are left out.
            string query = $"SELECT * FROM OrderLine WHERE Id IN " +
                           $"(SELECT {nameof(PunchClockTechEntry.OrderLineId)} FROM " +
                                $"{nameof(PunchClockTechEntry)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {punchClockId}) " +
                           $"AND IsDeleted = 0";
            return DM.CDB.QueryAsync<OrderLine>(query);
        }

		/// <summary>
		/// Gets an ActualTime based off matching <see cref="PunchClock.Id"/> to <see cref="PunchClockTechEntry.PunchClockId"/>
		/// </summary>
		/// <param name="punchClockId">PunchClock Id</param>
		/// <returns>ActualTimes associated to the punch clock entity.</returns>
		private static Task<List<ActualTime>> GetAts(int punchClockId)
        {
            // Uses the same lookup as GetOrderLines, but through ActualTimeId.
            string query = $"SELECT * FROM ActualTime WHERE Id IN " +
                           $"(SELECT {nameof(PunchClockTechEntry.ActualTimeId)} FROM " +
                                $"{nameof(PunchClockTechEntry)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {punchClockId}) " +
                           $"AND IsDeleted = 0";
            return DM.CDB.QueryAsync<ActualTime>(query);
        }

        #endregion Event Handlers

        #region Lifecycle Hooks

        /// <inheritdoc/>
        public override Task OnViewAppearing()
		{
			// Coming back from a picker only clears the flag, so the page is not refreshed and the
			// delete message is not registered again.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
			{
				MobileApp.CurrentApp.IsPickerScreenShowing = false;
				return Task.CompletedTask;
			}

			// A tech entry delete message reloads the page, so the technicians section drops the
			// deleted entry.
			this.ToggleDeleteMessage(this, "PunchClockTechEntryDelete", idh =>
			{
				Reload(false).ConfigureAwait(false);
			});

			return base.OnViewAppearing();
		}

		/// <inheritdoc/>
		public override Task OnViewDisappearing()
		{
			// While a picker screen is open, the handlers stay attached so the picked value still
			// reaches them.
			if (MobileApp.CurrentApp.IsPickerScreenShowing)
			{
				return Task.CompletedTask;
			}

			// Zeroing the shared counter ends the running elapsed-time timer at its next tick,
			// provided it has ticked at least once.
			_timerCount = 0;
			this.ToggleDeleteMessage(this, "ServiceTechDelete", null);

			if (_startTimeCell != null)
			{
				_startTimeCell.ValueChanged -= StartTimeChangedAction;
			}
			if (_endTimeCell != null)
			{
				_endTimeCell.ValueChanged -= StopTimeChangedAction;
			}

			if (_repairItemCell != null)
			{
				_repairItemCell.ValueChanged -= OrderLineChangedAction;
			}
			if (_orderSegmentCell != null)
			{
				_orderSegmentCell.ValueChanged -= OrderLineChangedAction;
			}
			if (_laborCodeCell != null)
			{
				_laborCodeCell.ValueChanged -= LaborCodeChangedAction;
			}
			if (_payTypeCell != null)
			{
				_payTypeCell.ValueChanged -= OrderLineChangedAction;
			}
			if (_smCostTypeCell != null)
			{
				_smCostTypeCell.ValueChanged -= OrderLineChangedAction;
			}
			if (_commentsCell != null)
			{
				_commentsCell.ValueChanged -= OrderLineChangedAction;
			}
			if (_useServiceTechDefaultCraftClassCell != null)
			{
				_useServiceTechDefaultCraftClassCell.ValueChanged -= UseServiceTechDefaultCraftClassChangedAction;
			}
			if (_craftIdCell != null)
			{
				_craftIdCell.ValueChanged -= CraftIdChangedAction;
			}
			if (_laborClassIdCell != null)
			{
				_laborClassIdCell.ValueChanged -= LaborClassIdChangedAction;
			}

            if (_udfCells!= null)
            {
                foreach (var udfCell in _udfCells)
                {
                    udfCell.ValueChanged -= UdfOnValueChanged;
                }
            }

			return Task.FromResult(true);
		}

		/// <inheritdoc/>
		protected override void ReleaseManagedResources()
		{
			// Each cell is unsubscribed and then disposed. Cells held through an interface are
			// cast to IDisposable to reach Dispose.
			if (_startTimeCell != null)
			{
				_startTimeCell.ValueChanged -= StartTimeChangedAction;
				_startTimeCell.Dispose();
			}
			if (_endTimeCell != null)
			{
				_endTimeCell.ValueChanged -= StopTimeChangedAction;
				_endTimeCell.Dispose();
			}

			if (_repairItemCell != null)
			{
				_repairItemCell.ValueChanged -= OrderLineChangedAction;
				((IDisposable)_repairItemCell).Dispose();
			}
			if (_orderSegmentCell != null)
			{
				_orderSegmentCell.ValueChanged -= OrderLineChangedAction;
				((IDisposable)_orderSegmentCell).Dispose();
			}
			if (_laborCodeCell != null)
			{
				_laborCodeCell.ValueChanged -= LaborCodeChangedAction;
				((IDisposable)_laborCodeCell).Dispose();
			}
			if (_payTypeCell != null)
			{
				_payTypeCell.ValueChanged -= OrderLineChangedAction;
				((IDisposable)_payTypeCell).Dispose();
			}
			if (_smCostTypeCell != null)
			{
				_smCostTypeCell.ValueChanged -= OrderLineChangedAction;
				((IDisposable)_smCostTypeCell).Dispose();
			}
			if (_commentsCell != null)
			{
				_commentsCell.ValueChanged -= OrderLineChangedAction;
				((IDisposable)_commentsCell).Dispose();
			}
			if (_useServiceTechDefaultCraftClassCell != null)
			{
				_useServiceTechDefaultCraftClassCell.ValueChanged -= UseServiceTechDefaultCraftClassChangedAction;
				_useServiceTechDefaultCraftClassCell.Dispose();
			}
			if (_craftIdCell != null)
			{
				_craftIdCell.ValueChanged -= CraftIdChangedAction;
				_craftIdCell.Dispose();
			}
			if (_laborClassIdCell != null)
			{
				_laborClassIdCell.ValueChanged -= LaborClassIdChangedAction;
				_laborClassIdCell.Dispose();
			}

			if (_udfCells != null)
			{
				foreach (var udfCell in _udfCells)
				{
					udfCell.ValueChanged -= UdfOnValueChanged;
					((IDisposable)udfCell).Dispose();
				}
			}

			// With the list cleared, OnViewDisappearing skips the UDF loop if it runs after the
			// release.
			_udfCells = null;
			base.ReleaseManagedResources();
		}

        #endregion Lifecycle Hooks

        /// <inheritdoc/>
        protected override async Task OnBaseViewModelSelected(ICellViewModel e)
		{
			// Only entity cells, such as the ones in the technicians section, lead to labor
			// details. Any other cell is ignored.
			if (!(e is EntityCellViewModel ecvm))
			{
				return;
			}

			// The selected cell's EntityId is read as a tech entry id. An unknown id does nothing.
			PunchClockTechEntry pcll = await DM.CDB.GetByIdAsync<PunchClockTechEntry>(ecvm.EntityId);
			if (pcll == null)
			{
				return;
			}

            // With no order in the cache, the order of the clock is loaded first. The query uses
            // the punch clock id of the selected tech entry.
            if ((ViewModelCache.Instance.OrderId <= 0))
            {
                // Only OrderId is selected, so the returned clock has just that column filled.
                PunchClock pc = await DM.CDB.FindWithQueryAsync<PunchClock>($"SELECT {nameof(PunchClock.OrderId)} FROM {nameof(PunchClock)} WHERE {nameof(PunchClock.Id)} = {pcll.PunchClockId}");
                await ViewModelCache.Instance.UpdateOrder(pc.OrderId);
            }

			ActualTime actualTime = await DM.CDB.GetByIdAsync<ActualTime>(pcll.ActualTimeId);
			OrderLine orderLine = await DM.CDB.GetByIdAsync<OrderLine>(pcll.OrderLineId);

			// Labor details open only when both records exist and neither is marked deleted.
			// Otherwise an alert for the matching case is shown.
			if (actualTime == null || orderLine == null)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobilePunchClockNoLaborTitle, LLR.Instance.MobilePunchClockNoLaborDescription, LLR.Instance.Ok);
			}
			else if (actualTime.DeletedDateTime.HasValue || actualTime.IsDeleted || orderLine.DeletedDateTime.HasValue || orderLine.IsDeleted)
			{
				await FormsDialoger.Instance.DisplayAlert(LLR.Instance.ActualTimeDeleted, LLR.Instance.ActualTimeDeletedExpanded, LLR.Instance.Ok);
			}
			else
			{
				await FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage<LaborViewModel>(new LaborViewModel(actualTime.Id)), false);
			}
		}

        #region Static Helpers

        /// <summary>
        /// Pushes out local notifications synced with user notification settings
        /// </summary>
        /// <param name="notificationId"></param>
        /// <param name="title"></param>
        /// <param name="body"></param>
        private static async Task PunchClockLocalNotification(int notificationId, string title, string body)
        {
            IAppSettings appSettings = DependencyManager.GetService<IAppSettings>();

            // The notification is shown only when the platform allows it and the user setting is
            // on. Otherwise the same title and body appear as an alert.
            if (await CrossLocalNotifier.Current.CanDisplayLocalNotifications && appSettings.DisplayPunchClockNotifications)
            {
                CrossLocalNotifier.Current.ShowNotification(appSettings.GeneratePELRAVELLocalNotification(notificationId, $"{Xamarin.Essentials.AppInfo.Name} - {title}", body, ImagesHelper.Instance.Timer.TrimFileExtension()));
                // The notification is removed five seconds after this action runs.
                Action cancelNotification = () => Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    CrossLocalNotifier.Current.CancelNotification(notificationId);
                    return false;    // false = Causes the timer to fire only once.
                });
                // When a task helper is provided, the removal is scheduled through it. With none,
                // the timer starts directly.
                DependencyManager.GetTaskHelper(x =>
                {
                    if (x == null)
                    {
                        cancelNotification();
                        return;
                    }
                    x.PerformAction(cancelNotification);
                });
            }
            else
            {
                await FormsDialoger.Instance.DisplayAlert(title, body, LLR.Instance.Ok).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Updates, starts, and enables the <see cref="PunchClock"/> provided
        /// </summary>
        /// <param name="punchClockId">The identity of the punch clock</param>
        /// <returns>The started punch clock</returns>
        public static async Task<PunchClock> StartPunchClockById(int punchClockId)
        {
            return await StartPunchClock(await DM.CDB.GetByIdAsync<PunchClock>(punchClockId));
        }

        /// <summary>
        /// Updates, starts, and enables the <see cref="PunchClock"/> provided
        /// </summary>
        /// <param name="pc">The punch clock</param>
        /// <returns>The started punch clock</returns>
        public static async Task<PunchClock> StartPunchClock(PunchClock pc)
        {
            // The current tech is set as responsible before the checks, but this is saved only
            // when the clock actually starts.
            pc.ResponsibleServiceTechId = MobileApp.CurrentApp.CurrentTechId;

            var (canStart, alreadyStartedDevicePcIds) = await CanStartPunchClockCollectIds(pc);

            if (canStart)
            {
                // PunchClockStartedDateTime takes DateTime.Now, while StartedTime takes
                // DateTime.UtcNow.
                pc.PunchClockStartedDateTime = DateTime.Now;
                pc.StartedTime = DateTime.UtcNow;
                pc.TimerRunning = true;

                // When clocks were stopped to free this clock's techs, it takes the end time of
                // one of them. CreateLaborItems has already replaced that end with a rounded one
                // and uses it here as the new labor start, so the new labor begins where the
                // stopped clock's labor ended.
                if (alreadyStartedDevicePcIds != null && alreadyStartedDevicePcIds.Any())
                {
                    int startedOnDeviceId = alreadyStartedDevicePcIds.FirstOrDefault();
                    PunchClock puncH = await DM.CDB.GetByIdAsync<PunchClock>(startedOnDeviceId);
                    pc.StartTimeFromConnectedPunchClock = puncH.EndedTime;
                }

                await DM.CDB.UpdateAsync(pc);
                // Activating all of its tech entries is what makes these techs count as conflicts
                // for any other clock started later.
                await DM.CDB.ExecuteAsync($"UPDATE {nameof(PunchClockTechEntry)} SET {nameof(PunchClockTechEntry.Active)} = 1 WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {pc.Id}");

                // The start location is read and saved in the background, after the clock row has
                // been written.
                AsyncHelper.RunAsync(LogPunchClockInGPS, pc);

                await PunchClockLocalNotification(LocalNotificationIds.PunchClockStart, LLR.Instance.Started, LLR.Instance.PunchClockStarted);
            }
            // The same instance is returned whether or not the start went ahead.
            return pc;
        }

        /// <summary>
        /// Determines whether the punch clock can be started based off the punch clock state, 
        /// assigned order, and used technicians
        /// </summary>
        /// <param name="pc">The punch clock</param>
        /// <returns>True to start the clock, or false and an alert to the problem</returns>
        protected static async Task<Tuple<bool, IEnumerable<int>>> CanStartPunchClockCollectIds(PunchClock pc)
        {
            // A clock that has ever been started, is running, or was stopped cannot start again.
            if (pc.PunchClockStartedDateTime.HasValue || pc.TimerRunning || pc.TimerStopped)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobilePunchClockAlreadyStartedWarning, LLR.Instance.Ok);
                return Tuple.Create(false, (IEnumerable<int>)null);
            }

            // Under IsVista, a clock on an order segment in a closed status cannot start. A
            // missing segment or status lets it pass.
            if (SettingsAbstraction.Instance.IsVista)
            {
                OrderSegment os = await DM.CDB.FindWithQueryAsync<OrderSegment>($"SELECT {nameof(OrderSegment.OrderSegmentStatusId)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.Id)} = {pc.OrderSegmentId}");
                var oss = os == null ? null : await DM.CDB.FindWithQueryAsync<OrderSegmentStatus>($"SELECT {nameof(OrderSegmentStatus.IsClosedStatus)} FROM {nameof(OrderSegmentStatus)} WHERE {nameof(OrderSegmentStatus.Id)} = {os.OrderSegmentStatusId}");
                if (oss?.IsClosedStatus == true)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileCannotStartPunchClockOrderSegmentMessage, LLR.Instance.Ok);
                    return Tuple.Create(false, (IEnumerable<int>)null);
                }
                
            }

            // Collects the active entries of any clock whose tech is also on this one. Example:
            // techs A and B on this clock, A and B active on clock 7, and A active on clock 9 give
            // three entries on two clocks, which fill the warning's placeholders.
            var conflicts = (await GetConflictingActiveTechs(pc.Id)).Select(x=>x.PunchClockId);
            if (conflicts.Any())
            {
                var punchClockIds = conflicts.Distinct();  

                var response = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, string.Format(LLR.Instance.MobileStopPunchClocksWarning, conflicts.Count(), punchClockIds.Count()), LLR.Instance.MobileStopPunchClocks, LLR.Instance.Cancel);
                if (!response)
                {
                    return Tuple.Create(false, (IEnumerable<int>)null);
                }

                // Stored before the clocks are ended, so ToggleTimerRunning can update their cells
                // afterwards.
                _recentlyClosedPunchClockIds = punchClockIds.ToList();

                // The other clocks are ended with alerts off. Any clock that could not be ended
                // blocks the start and is counted in the warning.
                List<PunchClock> uncancelled = await EndPunchClocksByIds(punchClockIds);
                if (uncancelled.Any())
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, string.Format(LLR.Instance.MobilePunchClockUnableToStopWarning, uncancelled.Count), LLR.Instance.Ok);
                    return Tuple.Create(false, (IEnumerable<int>)null);
                }

                // The ids are returned so StartPunchClock can take the start time from one of
                // these clocks.
                return Tuple.Create(true, punchClockIds);
            }

            return Tuple.Create(true, (IEnumerable<int>)null);
        }

        private static Task<List<PunchClockTechEntry>> GetConflictingActiveTechs(int pcId)
        {
            // Matches on ServiceTechId only, so active entries on any clock qualify, this clock
            // included.
            var query = $"SELECT tech.* FROM {nameof(PunchClockTechEntry)} AS tech " +
                        $"WHERE tech.{nameof(PunchClockTechEntry.Active)} = 1 " +
                        $"AND tech.{nameof(PunchClockTechEntry.ServiceTechId)} IN " +
                        $"(SELECT {nameof(PunchClockTechEntry.ServiceTechId)} FROM {nameof(PunchClockTechEntry)} " +
                        $"WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {pcId})";

            return DM.CDB.QueryAsync<PunchClockTechEntry>(query);
        }

        /// <summary>
        /// Begins to log the punch clock in GPS if Service Pro allows the 
        /// setting on in System Settings
        /// </summary>
        /// <param name="pc">The punch clock</param>
        public static async Task LogPunchClockInGPS(PunchClock pc)
        {
            // Fills the start position and distance on the given instance, then saves the whole
            // clock.
            await SetPunchClockStartLocationData(pc);
            await DM.CDB.UpdateAsync(pc);
        }

        /// <summary>
        /// Updates the punch clock cell view model
        /// </summary>
        /// <param name="pc">Punch Clock model</param>
        private void UpdateCells(PunchClock pc)
        {
            // Without a started date nothing changes. Otherwise the start cell shows the local
            // time, and a new timer begins, which replaces any older one through _timerCount.
            if (pc.PunchClockStartedDateTime != null)
            {
                _startTimeCell.Value = pc.PunchClockStartedDateTime.Value.ToLocalTime();
                _startTimeCell.TriggerValueBinding();
                UpdateTimeElapsedCell(pc, _durationCell);
            }
        }

        /// <summary>
        /// Determines whether the punch clock can be stopped based off the punch clock state and
        /// used technicians
        /// </summary>
        /// <param name="pc">The punch clock</param>
        /// <param name="displayAlerts">Whether to display alert prompts</param>
        /// <returns>True to stop the clock, or false and an alert to the problem</returns>
        private static async Task<bool> CanStopPunchClock(PunchClock pc, bool displayAlerts)
        {
            // A clock that is not running returns false without an alert.
            if (!pc.TimerRunning)
            {
                return false;
            }

            if (SettingsAbstraction.Instance.IsVista)
            {
                OrderSegment os = await DM.CDB.FindWithQueryAsync<OrderSegment>($"SELECT {nameof(OrderSegment.OrderSegmentStatusId)} FROM {nameof(OrderSegment)} WHERE {nameof(OrderSegment.Id)} = {pc.OrderSegmentId}");
                OrderSegmentStatus oss = os == null ? null : await DM.CDB.FindWithQueryAsync<OrderSegmentStatus>($"SELECT {nameof(OrderSegmentStatus.IsClosedStatus)} FROM {nameof(OrderSegmentStatus)} WHERE {nameof(OrderSegmentStatus.Id)} = {os.OrderSegmentStatusId}");
                if (oss?.IsClosedStatus == true)
                {
                    await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileCannotStopPunchClockOrderSegmentMessage, LLR.Instance.Ok);
                    return false;
                }

            }

            // Counts every tech entry on the clock, including entries with no ServiceTechId, which
            // GetTechEntries leaves out.
            if (await CountTechsOnClock(pc.Id) <= 0)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobilePunchClockNoTechniciansWarning, LLR.Instance.Ok);
                return false;
            }

            return true;
        }

		/// <summary>
		/// Add <see cref="PunchClockTechEntry"/> to <see cref="PunchClock"/> and insert into database
		/// </summary>
		protected async Task AddTech(CancellationToken token = default(CancellationToken))
		{
			await EntityCreator.AddServiceTechEntries(_punchClock);
		}

		/// <summary>
		/// Remove <see cref="PunchClockTechEntry"/> associated to <see cref="PunchClock"/> and delete from database
		/// </summary>
		protected void RemoveTech(IViewModel vm)
		{
			if (!(vm is EntityCellViewModel ecvm))
			{
				return;
			}

            AsyncHelper.RunAsync(RemoveTechAsync, ecvm.EntityId);
		}

        /// <summary>
        /// Deletes the entry's order line together with all of its actual times, then the entry
        /// itself. If the order line is missing, only the entry is deleted.
        /// </summary>
        private async Task RemoveTechAsync(int techEntryId)
        {
            PunchClockTechEntry techEntry = await DM.CDB.GetByIdAsync<PunchClockTechEntry>(techEntryId);

            OrderLine ol = await DM.CDB.GetByIdAsync<OrderLine>(techEntry.OrderLineId);
            if (ol != null)
            {
                List<ActualTime> ats = await DM.CDB.GetAllWhereAsync<ActualTime>(x => x.ActualOrderLineId == ol.Id);
                await DM.CDB.DeleteModelsAsync(ats);
                await DM.CDB.DeleteModelAsync(ol);
            }
            await DM.CDB.DeleteAsync(techEntry);
        }

        /// <summary>
        /// Creates a LocalChange model for keeping track of updates for sync
        /// </summary>
        /// <param name="obj">The data model to create the LocalChange for</param>
        /// <param name="propertyName">The property name of the data model that is changing</param>
        /// <param name="oldValue">The old value</param>
        /// <param name="newValue">The new value</param>
        /// <returns></returns>
        private static LocalChange CreateLocalChange(ModelEntity obj, string propertyName, object oldValue, object newValue)
        {
            // Both values are passed through ToStringForRequest, and ValueType is looked up by the
            // entity's type name and the property name.
            return new LocalChange()
            {
                EntityId = obj.Id,
                EntityType = obj.GetType().Name,
                EntityField = propertyName,
                ValueType = Common.Models.Generated.EntityHelpers.GetValueType(obj.GetType().Name, propertyName),
                OldValue = oldValue.ToStringForRequest(),
                NewValue = newValue.ToStringForRequest()
            };
        }

        /// <summary>
        /// Saves the changes one at a time, in list order.
        /// </summary>
        private static async Task SaveLocalChanges(List<LocalChange> localChanges)
        {
            foreach (var lc in localChanges)
            {
                await DM.CDB.SaveLocalChangeAsync(lc);
            }
        }

        /// <summary>
        /// Uses location services to start the punch clock with specific App settings in ServicePro.
        /// </summary>
        /// <param name="pc">The punch clock</param>
        private static async Task SetPunchClockStartLocationData(PunchClock pc)
        {
            // Without location permission an empty Location is used, and a null position is
            // replaced the same way, so the start coordinates are always written.
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            Xamarin.Essentials.Location pos = status == PermissionStatus.Granted
                ? await LocationHelper.Instance.GetPosition(Xamarin.Essentials.GeolocationAccuracy.Best)
                : new Xamarin.Essentials.Location();

            if (pos == null)
            {
                pos = new Xamarin.Essentials.Location();
            }

            pc.StartLatitude = pos.Latitude;
            pc.StartLongitude = pos.Longitude;

            // With the geo audit setting on and permission granted, the distance to the order is
            // stored, but only when the order has both a non-zero latitude and a non-zero
            // longitude. With the setting on and permission denied, an alert is shown instead.
            if (SettingsAbstraction.Instance.TechnicanPunchGeoAudit && status == PermissionStatus.Granted)
            {
                Order order = await DM.CDB.FindAsync<Order>(pc.OrderId);
                double latitude = (double)order.Latitude;
                double longitude = (double)order.Longitude;

                if (latitude != 0 && longitude != 0)
                {
                    double distance = DistanceCalcHelper.DistanceBetween(pos.Latitude, pos.Longitude, latitude, longitude);

                    pc.StartDistance = DistanceCalcHelper.ConvertMilesToMeter(distance);
                }
            }
            else if (SettingsAbstraction.Instance.TechnicanPunchGeoAudit && status != PermissionStatus.Granted)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.GeoAuditLocationPermissionDeniedBody, LLR.Instance.Ok);
            }
        }

        private static async Task SetPunchClockEndLocationData(PunchClock pc)
        {
            PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            // Unlike the start, the end coordinates are written only when the geo audit setting is
            // on and permission is granted.
            if (SettingsAbstraction.Instance.TechnicanPunchGeoAudit && status == PermissionStatus.Granted)
            {
                Xamarin.Essentials.Location pos = await LocationHelper.Instance.GetPosition(Xamarin.Essentials.GeolocationAccuracy.Best);

                if (pos == null)
                {
                    pos = new Xamarin.Essentials.Location();
                }

                pc.EndLatitude = pos.Latitude;
                pc.EndLongitude = pos.Longitude;

                Order order = await DM.CDB.FindAsync<Order>(pc.OrderId);
                double latitude = (double)order.Latitude;
                double longitude = (double)order.Longitude;
                if (latitude != 0 && longitude != 0)
                {
                    double distance = DistanceCalcHelper.DistanceBetween(pos.Latitude, pos.Longitude, latitude, longitude);

                    pc.EndDistance = DistanceCalcHelper.ConvertMilesToMeter(distance);
                }
            }
            else if (SettingsAbstraction.Instance.TechnicanPunchGeoAudit && status != PermissionStatus.Granted)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.GeoAuditLocationPermissionDeniedBody, LLR.Instance.Ok);
            }
        }

        /// <summary>
        /// End punch clocks if they are running with a list of <see cref="Id"/>
        /// </summary>
        /// <param name="punchClockIds">a list of <see herf="PunchClock.Id">List of PunchClock Ids</see></param>
        /// <returns>the list of <see cref="PunchClock"/> that did not terminate</returns>
        public static async Task<List<PunchClock>> EndPunchClocksByIds(IEnumerable<int> punchClockIds, bool displayAlerts = false)
        {
            // The ids are joined into an IN list. The clocks returned are the ones EndPunchClocks
            // could not end.
            return await EndPunchClocks(await DM.CDB.QueryAsync<PunchClock>("SELECT * FROM PunchClock WHERE Id IN (" + string.Join(",", punchClockIds) + ")"), displayAlerts);
        }

        /// <summary>
        /// End punch clocks if they are running with a list of <see cref="PunchClock"/>
        /// </summary>
        /// <param name="punchClocks">a list of punch clocks</param>
        /// <returns>the list of <see cref="PunchClock"/> that did not terminate</returns>
        public static async Task<List<PunchClock>> EndPunchClocks(IEnumerable<PunchClock> punchClocks, bool displayAlerts = false)
        {
            // Clocks are ended in order, and each one EndPunchClock refuses is collected, so an
            // empty list means all of them ended.
            var retVal = new List<PunchClock>();
            foreach (var pc in punchClocks)
            {
                if (!await EndPunchClock(pc, displayAlerts))
                {
                    retVal.Add(pc);
                }
            }
            return retVal;
        }

        /// <summary>
        /// End a punch clock if it is running
        /// </summary>
        /// <param name="pc">The punch clock</param>
        /// <returns>True for successfully ending the punch clock</returns>
        public static async Task<bool> EndPunchClock(PunchClock pc, bool displayAlerts)
        {
            // Sets the same stopped state as ExecuteStopCommand.
            if (await CanStopPunchClock(pc, displayAlerts))
            {
                pc.EndedTime = DateTime.UtcNow;
                pc.PunchClockStoppedDateTime = DateTime.UtcNow;
                pc.TimerRunning = false;
                pc.TimerStopped = true;

                await SetPunchClockEndLocationData(pc);
                await DM.CDB.UpdateAsync(pc);

                // Both statuses are looked up by the ids on the clock. A missing status is null
                // and skips its branch.
                AppointmentStatus statusThatStartedPunchClock = await DM.CDB.GetByIdAsync<AppointmentStatus>(pc.StartedByStatusId);
                AppointmentStatus statusThatStoppedPunchClock = await DM.CDB.GetByIdAsync<AppointmentStatus>(pc.StoppedByStatusId);
                // The first setting records the stopping status code as the
                // UDF_Stop_Appointment_Status value for the actual times. Otherwise, with target
                // "AT" and capture on, the starting status code goes into UDF_Time_Type.
                if (SettingsAbstraction.Instance.MobileIsEldetia && statusThatStoppedPunchClock != null)
                {
                    pc.ActualTimeUserDefinedValues.Add("UDF_Stop_Appointment_Status", statusThatStoppedPunchClock.CodeNumber);
                }
                else if (SettingsAbstraction.Instance.MobileAppointmentStatusLogTarget == "AT" &&
                         SettingsAbstraction.Instance.ShouldCaptureAppointmentStatusWithinActualTime &&
                         statusThatStartedPunchClock != null)
                {
                    pc.ActualTimeUserDefinedValues["UDF_Time_Type"] = statusThatStartedPunchClock.CodeNumber;
                }
                
                // Labor is created only when the clock has tech entries with a ServiceTechId. A
                // clock without any is still stopped, and the method returns true.
                List<PunchClockTechEntry> techList = await GetTechEntries(pc.Id, new List<string>() {"*"});
                if (techList.Any())
                {
                    // With the "OL" target, the starting status goes to CreateLaborItems, which
                    // appends its code to each order line's notes.
                    AppointmentStatus apptStatus = SettingsAbstraction.Instance.MobileAppointmentStatusLogTarget == "OL" ? statusThatStartedPunchClock : null;
                    await CreateLaborItems(pc, techList, apptStatus);
                    {
                        // The notification is shown only when the caller asked for alerts.
                        if (displayAlerts)
                        {
                            PunchClockLocalNotification(LocalNotificationIds.PunchClockEnd, LLR.Instance.MobilePunchClockShortStopped, LLR.Instance.MobilePunchClockStopped).ConfigureAwait(false);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates/Updates <see cref="Common.Models.Actual"/>Times and <see cref="Common.Models.Generated.OrderLine"/> based
        /// off punch clock settings in Service Pro and edits made via the mobile
        /// </summary>
        /// <param name="pc"><see cref="Common.Models.PunchClock"/></param>
        /// <param name="techList">Additional techs who need to have Labor lines attached.</param>
        private static async Task CreateLaborItems(PunchClock pc, List<PunchClockTechEntry> techList,
            AppointmentStatus apptStatusToAttachOrderLine = null)
        {
            List<ISQLiteModel> models = new List<ISQLiteModel>();
            List<LocalChange> localChangeModels = new List<LocalChange>();

            OrderLineStatus defaultStatus = await DM.CDB.GetDefaultOrderLineStatus("ServiceTech");

            int interval = SettingsAbstraction.Instance.MobilePunchClockRoundingInterval;

            if (interval <= 0)
            {
                interval = 1;   // There should be a 1 minute minimum
            }

            // Real duration in minutes. A missing time, or an end before the start, gives 0.
            double realDuration = pc.EndedTime != null && pc.StartedTime != null && pc.EndedTime >= pc.StartedTime
                    ? (pc.EndedTime - pc.StartedTime).Value.TotalMinutes
                    : 0;

            int roundedDuration = 0;

            // With an interval of 15 and 37 real minutes, up gives 15 × ceil(2.47) = 45 and down
            // gives 15 × floor(2.47) = 30. Any other setting uses Math.Round, which rounds halves
            // to even: 37 gives 30, 37.5 gives 15 × Round(2.5) = 30, and 22.5 gives 15 ×
            // Round(1.5) = 30.
            if (SettingsAbstraction.Instance.MobilePunchClockRoundingAction == LLR.Instance.PunchClockUpRounding)
            {
                // Round to the nearest interval, going up after 0.
                // Ex. law of ceiling ceil(0.1)=1 and ceil(1.9)=2
                roundedDuration = interval * (int) Math.Ceiling(realDuration / interval);
            }
            else if (SettingsAbstraction.Instance.MobilePunchClockRoundingAction == LLR.Instance.PunchClockDownRounding)
            {
                // Round to the nearest interval, going down after 0.
                // Ex. law of ceiling floor(0.1)=0 and floor(1.9)=1
                roundedDuration = interval * (int) Math.Floor(realDuration / interval);
            }
            else
            {
                // There was bad configuration in settings. Default to setting of Standard rounding
                roundedDuration = interval * (int) Math.Round(realDuration / interval); 
            }

            // The real start is kept for the log record. The clock's own StartedTime becomes the
            // connected clock's end when there is one, and otherwise the start rounded with
            // RoundToNearestInterval.
            DateTime? realStartTime = pc.StartedTime;
            pc.StartedTime = pc.StartTimeFromConnectedPunchClock ??
                             pc.StartedTime.Value.RoundToNearestInterval(TimeSpan.FromMinutes(interval));

            DateTime? realEndTime = pc.EndedTime;
            // The rounded end is used only in the check below. The stored end is always built from
            // the new start plus the rounded duration.
            DateTime roundedEndTime = pc.EndedTime.Value.RoundToNearestInterval(TimeSpan.FromMinutes(interval));

            // In standard rounding, when the start moved later, the end moved earlier and the real
            // time is shorter than the rounded time, the stored end is set one minute short of
            // start plus rounded duration.
            if (realStartTime < pc.StartedTime && roundedEndTime < realEndTime && realDuration < roundedDuration &&
                SettingsAbstraction.Instance.MobilePunchClockRoundingAction == LLR.Instance.PunchClockStandardRounding)
            {
                pc.EndedTime = pc.StartedTime.Value.AddMinutes(roundedDuration - 1);
            }
            else
            {
                pc.EndedTime = pc.StartedTime.Value.AddMinutes(roundedDuration);
            }

            var factory = DependencyManager.GetService<IModelFactory>();

            foreach (var entry in techList)
            {
                OrderLine ol;

                // With AllowManyActualTimesPerTechLine, an existing ServiceTech line for the same
                // segment, repair item and tech is reused, and a new one is created only when none
                // is found. Otherwise each tech entry gets a new order line.
                if (SettingsAbstraction.Instance.AllowManyActualTimesPerTechLine)
                {
                    ol = await DM.CDB.FindAsync<OrderLine>(x => x.OrderSegmentId == pc.OrderSegmentId
                                                                && x.LineType == "ServiceTech"
                                                                && x.RepairItemId == pc.RepairItemId
                                                                && x.ServiceTechId == entry.ServiceTechId);
                    if (ol == null)
                    {
                        ol = await EntityCreator.CreateLaborOrderLineForPunchClock(factory, pc, entry, defaultStatus?.Id);
                    }
                }
                else
                {
                    ol = await EntityCreator.CreateLaborOrderLineForPunchClock(factory, pc, entry, defaultStatus?.Id);
                }

                // The status code is appended after a blank line, or becomes the notes when they
                // are empty. The change is logged with the previous notes as the old value.
                if (apptStatusToAttachOrderLine != null)
                {
                    string oldValue = ol.Notes;
                    if (!string.IsNullOrWhiteSpace(ol.Notes))
                    {
                        ol.Notes = $"{ol.Notes}\n\n{apptStatusToAttachOrderLine.CodeNumber}";
                    }
                    else
                    {
                        ol.Notes = apptStatusToAttachOrderLine.CodeNumber;
                    }

                    var localChange = CreateLocalChange(ol, nameof(ol.Notes), oldValue, ol.Notes);
                    localChangeModels.Add(localChange);
                }

                ActualTime at = EntityCreator.CreateActualTimeForPunchClock(factory, pc, ol, entry);

                // Each UDF value on the new actual time, and then on the order line, is logged as
                // a LocalChange with a null old value.
                var actualTimesLocalChanges = at.UserDefinedValuesFromServer.Select(x =>
                        DependencyManager.GetModel<LocalChange>(y =>
                            y.CreateNewLocalChange(at, x.Key, null, x.Value?.ToString(), -1, true)))
                        .ToArray();

                localChangeModels.AddRange(actualTimesLocalChanges);

                var localChanges = ol.UserDefinedValuesFromServer.Select(x =>
                        DependencyManager.GetModel<LocalChange>(y =>
                            y.CreateNewLocalChange(ol, x.Key, null, x.Value?.ToString(), -1, true)))
                    .ToArray();

                localChangeModels.AddRange(localChanges);

                await EntityCreator.CheckCoverage(ol, Coverage.Labor);

                // The entry is linked to its records. GetOrderLines and GetAts find them later
                // through these ids.
                entry.ActualTimeId = at.Id;
                entry.OrderLineId = ol.Id;

                // Deactivating the entry means GetConflictingActiveTechs no longer counts this
                // tech on this clock.
                entry.Active = false;        // Do this after because all the updates will occur for the techEntries because of this reason
                models.Add(entry);
                models.Add(ol);
                models.Add(at);
            }

            // The clock is saved with its rounded start and end, in the same call as all the
            // entries, lines and actual times.
            models.Add(pc);

            await DM.CDB.InsertOrReplaceAllAsync(models);

            // The LocalChange rows are saved one by one, after the records they describe have been
            // written.
            foreach (var localChange in localChangeModels)
            {
                await DM.CDB.SaveLocalChangeAsync(localChange);
            }

            // When logging is on, an activity record is sent with the real and rounded start and
            // duration, the interval, the rounding mode and the order ids.
            if (SettingsAbstraction.Instance?.MobileLogPunchClockTimes == true)
            {
                // Capture Improved Punch Clock Logic Tracking (TechnicianApp_StartStopDebug)
                var states = new HttpActivityOccuredException<PunchClockViewModel>(realStartTime, realDuration, pc.StartedTime,
                    roundedDuration, interval, SettingsAbstraction.Instance.MobilePunchClockRoundingAction,
                    RENTADEXService.Instance?.CompanyId, RENTADEXService.Instance?.ServiceTechId, pc.OrderId, pc.OrderLineId);
                RENTADEXService.Instance.TrySendHttpActivity(states);
            }

            await LocationHelper.Instance.LogPunchClockStopped(pc, techList.Select(x => x.ServiceTechId));
        }

        /// <summary>
        /// Counts the amount of tech entries on the punch clock
        /// </summary>
        /// <param name="pcId"><see cref="Common.Models.PunchClock.Id"/></param>
        /// <returns>the amount of tech entries on the punch clock</returns>
        private static Task<int> CountTechsOnClock(int pcId)
        {
            // Counts all entries of the clock, whatever their ServiceTechId.
            return DM.CDB.ExecuteScalarAsync<int>($"SELECT COUNT(1) FROM {nameof(PunchClockTechEntry)} WHERE {nameof(PunchClockTechEntry.PunchClockId)} = {pcId}");
        }

        #endregion

    }
}
