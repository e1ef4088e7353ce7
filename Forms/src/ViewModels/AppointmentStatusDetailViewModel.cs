/*
 * Builds the detail screen for one appointment status as a grouped list with a section of property
 * cells and a section of linked status progressions. LoadData creates the property cells, keeps
 * six toggle cells in fields, wires their change handlers and passes the sorted cells to
 * PerformGrouping, which builds both sections and resets the list. The handlers write each toggle
 * back to the status and switch the punch-clock toggles on and off, so that start, stop and hold
 * exclude one another and depend on the selectable toggle and a global setting.
 * AddStatusProgression inserts a new progression and pushes its detail page, which reports back
 * through UpdateStatusProgressionCell. OnViewDisappearing detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Forms;
using Common.Helpers;
using Common.Factory;
using Common.Attributes;
using Common.Models.Generated;
using Common.Extensions;
using Common.Database;
using ViewModels;
using ViewModels.Infos;

using Forms.Extensions;
using Forms.Controls;
using Forms.Providers;
using Forms.Helpers;

using Telerik.XamarinForms.DataControls;
using System.Linq;
using System.Threading;

namespace Forms.ViewModels
{
    /// <summary>
    /// The attribute names EntityListPage as the view type for this view model.
    /// </summary>
    [ViewType(typeof(Views.EntityListPage))]
    public class AppointmentStatusDetailViewModel : GroupedListViewModel<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>, SectionInfo<ICellViewModel>, ICellViewModel, CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>
    {
        #region Constructors
        /// <summary>
        /// canEdit gates every editable cell and the add button on the progressions section.
        /// linkedProgressions may be null. The base receives null as its first argument and page
        /// info created through DependencyManager's collection page factory.
        /// </summary>
        public AppointmentStatusDetailViewModel(AppointmentStatus appointmentStatus, bool canEdit, IEnumerable<ICellViewModel> linkedProgressions = null)
            : base(null, DependencyManager.GetInfo<CollectionPageInfo<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>>(x => x.CreateCollectionPage<SectionViewModel<ICellViewModel, SectionInfo<ICellViewModel>>>()))
        {
            _canEdit = canEdit;
            _currentStatus = appointmentStatus;

            // ToList copies the sequence into a list this view model owns, so AddStatusProgression
            // can append to it without touching the caller's collection. A null argument becomes
            // an empty list.
            _linkedProgressions = linkedProgressions?.ToList() ?? new List<ICellViewModel>();

            SetTitle(_currentStatus.CodeNumber);

            // This screen shows neither an order header nor a search box.
            DisplayOrderHeader = false;
            
            SearchEnabled = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Rebuilds the whole list each time it runs. The property cells go into a first section
        /// titled from LLR.Instance.MobileProperties. The linked progressions go into a second
        /// section titled Progressions, which is added even when it has no rows.
        /// </summary>
        protected override async Task PerformGrouping(IEnumerable<ICellViewModel> cells)
        {
            var sections = CreateSectionCollection().ToList();
            sections.Add(CreateSection(LLR.Instance.MobileProperties, cells));

            var progressionCells = _linkedProgressions != null && _linkedProgressions.Any()
                ? _linkedProgressions
                : Enumerable.Empty<ICellViewModel>();

            var progressionSection = CreateSection("Progressions", progressionCells);

            // Only an editable screen gets the add icon and the command that runs
            // AddStatusProgression. Otherwise the section has no primary command.
            if (_canEdit)
            {
                progressionSection.Icon = FontIconHelper.Instance.Add;
                progressionSection.PrimaryCommand = new AsyncRelayCommand(AddStatusProgression);
            }

            sections.Add(progressionSection);

            // ResetAsync replaces the list content with the two sections in this order, properties
            // first.
            await ResetAsync(sections);
        }

        /// <summary>
        /// Builds one cell per status property, and the SortOrder values fix the display order
        /// after sorting: code number 0, value 10, sort order 20, color 30, comments 40, the
        /// toggles 50 to 59, then the six state flags 60 to 110.
        /// </summary>
        public override async Task LoadData()
        {
            var entityId = _currentStatus.Id;
            var entityType = nameof(AppointmentStatus);

            // Every cell below is built after the property session is initialised for this status
            // id and the type name AppointmentStatus. ResetPropertySession is called only once all
            // cells exist, including the notice cell.
            CellProvider.Instance.InitalizeForPropertySession(entityId, entityType);

            var props = new List<IPropertyCellViewModel>
            {
				//Code Number
				CellBuilder.Build(sortOrder: 0, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    // The code number is always read-only, whatever canEdit is.
                    return CellProvider.Instance.GetDisplayString(value: _currentStatus.CodeNumber, propertyName: nameof(Code.CodeNumber));
                }, canEdit: false),
                //Value
                CellBuilder.Build(sortOrder: 10, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetString(propertyName: nameof(Code.Value), value: _currentStatus.Value,
                                                            key: LLR.Instance.Description);
                }, canEdit: _canEdit, additionalEmpty: 250),
                //Sort Order
                CellBuilder.Build(sortOrder: 20, getPropertyCellViewModel: () =>
                {

                    return CellProvider.Instance.GetInteger(propertyName: nameof(Code.SortOrder), value: _currentStatus.SortOrder);
                }, canEdit: _canEdit, additionalEmpty: 50),
				//Color
				CellBuilder.Build(sortOrder: 30, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {

                    return CellProvider.Instance.GetString(propertyName: nameof(AppointmentStatus.Color), value: _currentStatus.Color);
                }, canEdit: _canEdit, additionalEmpty: 7),
				//Comments
				CellBuilder.Build(sortOrder: 40, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetString(propertyName: nameof(Code.Comments), value: _currentStatus.Comments);
                }, canEdit: _canEdit, additionalEmpty: 250),
                (_showBoolCell = (EntityBoolCellViewModel)CellBuilder.Build(sortOrder: 50, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBoolWithSubtitle(value: _currentStatus.ShowOnMobile, propertyName: nameof(AppointmentStatus.ShowOnMobile), key: nameof(AppointmentStatus.ShowOnMobile), subtitle: "This is the visibility of the appointments from the \"My Appointments\" page");
                }, canEdit: _canEdit, additionalEmpty: 50)),
                (_syncBoolCell = (EntityBoolCellViewModel)CellBuilder.Build(sortOrder: 54, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    // The sync, selectable and punch-clock values come from methods on the status
                    // rather than from plain properties. The handlers write them back through the
                    // matching Set methods.
                    return CellProvider.Instance.GetBoolWithSubtitle(value: _currentStatus.CanStatusTriggerSync(), key: "Trigger Sync", subtitle: "This is to ensure that when an appointment is changed to this status it will perform a mobile sync");
                }, canEdit: _canEdit, additionalEmpty: 50)),
                (_selectBoolCell = (EntityBoolCellViewModel)CellBuilder.Build(sortOrder: 55, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBoolWithSubtitle(value: _currentStatus.CanStatusBeSelected(), key: "Status Is Selectable", subtitle: "This is to ensure that when an appointment is changed to this status a punch clock will be created and started automatically");
                }, canEdit: _canEdit, additionalEmpty: 50)),

                (_startBoolCell = (EntityBoolCellViewModel)CellBuilder.Build(sortOrder: 57, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBoolWithSubtitle(value: _currentStatus.CanStatusStartPunchClock(), key: "Start Punch Clock", subtitle: "This is to ensure that when an appointment is changed to this status a punch clock will be created and started automatically");
                }, canEdit: _canEdit, additionalEmpty: 50)),
                (_stopBoolCell = (EntityBoolCellViewModel)CellBuilder.Build(sortOrder: 58, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBoolWithSubtitle(value: _currentStatus.CanStatusStopPunchClock(), key: "Stop Punch Clock", subtitle: "This is to ensure that when an appointment is changed to this status a corresponding punch clock will be stopped automatically");
                }, canEdit: _canEdit, additionalEmpty: 50)),
                (_holdBoolCell = (EntityBoolCellViewModel)CellBuilder.Build(sortOrder: 59, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBoolWithSubtitle(value: _currentStatus.CanStatusHoldPunchClock(), key: "Hold Punch Clock");
                }, canEdit: _canEdit, additionalEmpty: 50)),

                CellBuilder.Build(sortOrder: 60, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBool(propertyName: nameof(AppointmentStatus.New), value: _currentStatus.New);
                }, canEdit: _canEdit, additionalEmpty: 50),
                CellBuilder.Build(sortOrder: 70, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBool(propertyName: nameof(AppointmentStatus.Acknowledged), value: _currentStatus.Acknowledged);
                }, canEdit: _canEdit, additionalEmpty: 50),
                CellBuilder.Build(sortOrder: 80, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBool(propertyName: nameof(AppointmentStatus.Arrived), value: _currentStatus.Arrived);
                }, canEdit: _canEdit, additionalEmpty: 50),
                CellBuilder.Build(sortOrder: 90, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBool(propertyName: nameof(AppointmentStatus.WorkStarted), value: _currentStatus.WorkStarted);
                }, canEdit: _canEdit, additionalEmpty: 50),
                CellBuilder.Build(sortOrder: 100, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBool(propertyName: nameof(AppointmentStatus.WorkCompleted), value: _currentStatus.WorkCompleted);
                }, canEdit: _canEdit, additionalEmpty: 50),
                CellBuilder.Build(sortOrder: 110, allowFVSEdit: false, getPropertyCellViewModel: () =>
                {
                    return CellProvider.Instance.GetBool(propertyName: nameof(AppointmentStatus.Closed), value: _currentStatus.Closed);
                }, canEdit: _canEdit, additionalEmpty: 50)
            };

            // When the global setting is off, a notice is added with sort order 56. After sorting,
            // this places it between the selectable toggle (55) and the start punch-clock toggle
            // (57).
            if (!SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange)
            {
                var noticeCell = CellProvider.Instance.GetDisplayString(value: LLR.Instance.MobilePunchClockStatusConfigNotInUse, propertyName: LLR.Instance.Notice);
                noticeCell.TextSize = 16;
                noticeCell.SortOrder = 56;
                props.Add(noticeCell);
            }

            _showBoolCell.ValueChanged += ShowBool_ValueChanged;
            _syncBoolCell.ValueChanged += SyncBool_ValueChanged;
            // Sync starts enabled only when selectable is on and the screen is editable. Each
            // punch-clock toggle also needs its Should property. Example: selectable on, setting
            // on, start on, stop and hold off gives start enabled, while stop and hold are
            // disabled because ShouldStop and ShouldHold both require start to be false.
            _syncBoolCell.IsEnabled = _selectBoolCell.Value.GetValueOrDefault() && _canEdit;
            _selectBoolCell.ValueChanged += SelectBool_ValueChanged;

            _holdBoolCell.ValueChanged += HoldBool_ValueChanged;
            _holdBoolCell.IsEnabled = _selectBoolCell.Value.GetValueOrDefault() && ShouldHoldBeEnabled && _canEdit;

            _startBoolCell.ValueChanged += StartBool_ValueChanged;
            _startBoolCell.IsEnabled = _selectBoolCell.Value.GetValueOrDefault() && ShouldStartBeEnabled && _canEdit;
            _stopBoolCell.ValueChanged += StopBool_ValueChanged;
            _stopBoolCell.IsEnabled = _selectBoolCell.Value.GetValueOrDefault() && ShouldStopBeEnabled && _canEdit;

            // Turns off AllowFVSEditing on every cell, including cells built without an explicit
            // allowFVSEdit argument and the notice cell.
            foreach (var prop in props)
            {
                prop.AllowFVSEditing = false;
            }
            CellProvider.Instance.ResetPropertySession();

            // The notice cell reaches its position at 56 only through this sort, since it was
            // appended last.
            await PerformGrouping(props.OrderBy(x => x.SortOrder));

            await Task.Delay(100);

            await PerformTextSearch();
        }

        /// <summary>
        /// Hold excludes start and stop. The value is persisted first, then both siblings get the
        /// opposite enabled state. As an async void handler it returns to the cell at the first
        /// await, and an exception from the Set call is raised on the synchronization context
        /// rather than returned to a caller.
        /// </summary>
        async void HoldBool_ValueChanged(object sender, EventArgs e)
        {
            var boolValue = _holdBoolCell.Value.GetValueOrDefault();

            await _currentStatus.SetCanHoldPunchClock(boolValue);
            _startBoolCell.IsEnabled = !boolValue;
            _stopBoolCell.IsEnabled = !boolValue;
        }

        void ShowBool_ValueChanged(object sender, EventArgs e)
        {
            var boolValue = _showBoolCell.Value.GetValueOrDefault();
        }
        /// <summary>
        /// Stop excludes start and hold. The new value is persisted first, then both siblings get
        /// the opposite enabled state.
        /// </summary>
        async void StopBool_ValueChanged(object sender, EventArgs e)
        {
            var boolValue = _stopBoolCell.Value.GetValueOrDefault();

            await _currentStatus.SetCanStopPunchClock(boolValue);
            _startBoolCell.IsEnabled = !boolValue;
            _holdBoolCell.IsEnabled = !boolValue;
        }

        /// <summary>
        /// Start excludes stop and hold, in the same order: persist, then flip the two siblings.
        /// </summary>
        async void StartBool_ValueChanged(object sender, EventArgs e)
        {
            var boolValue = _startBoolCell.Value.GetValueOrDefault();

            await _currentStatus.SetCanStartPunchClock(boolValue);
            _stopBoolCell.IsEnabled = !boolValue;
            _holdBoolCell.IsEnabled = !boolValue;
        }

        /// <summary>
        /// Sync only persists its value and leaves the enabled state of every other cell unchanged.
        /// </summary>
        async void SyncBool_ValueChanged(object sender, EventArgs e)
        {
            var boolValue = _syncBoolCell.Value.GetValueOrDefault();

            await _currentStatus.SetCanTriggerSync(boolValue);
        }

        /// <summary>
        /// Selectable is the master toggle. When it is off, sync and all three punch-clock toggles
        /// are disabled. When it is on, each punch-clock toggle is enabled only if its Should
        /// property allows it. Here the enabled states change before the value is persisted, unlike
        /// in the other handlers.
        /// </summary>
        async void SelectBool_ValueChanged(object sender, EventArgs e)
        {
            var enabled = _selectBoolCell.Value.GetValueOrDefault();

            _syncBoolCell.IsEnabled = enabled;
            _startBoolCell.IsEnabled = ShouldStartBeEnabled && enabled;
            _stopBoolCell.IsEnabled = ShouldStopBeEnabled && enabled;
            _holdBoolCell.IsEnabled = ShouldHoldBeEnabled && enabled;

            await _currentStatus.SetCanStatusBeSelected(enabled);
        }

        /// <summary>
        /// Creates the progression, appends a cell for it to the linked list, and inserts the
        /// record. It then opens the progression's detail page with UpdateStatusProgressionCell as
        /// the callback that writes the chosen status back to the cell.
        /// </summary>
        async Task AddStatusProgression(CancellationToken token = default(CancellationToken))
        {
            var newProgression = DependencyManager.GetModel<AppointmentStatusProgression>(x => x.CreateNew<AppointmentStatusProgression>(-1));
            // The status id is set before the cell is built, so the cell's GroupID below holds
            // this status id.
            newProgression.AppointmentStatusId = _currentStatus.Id;

            // Title and subtitle start empty and are filled later by UpdateStatusProgressionCell.
            // Sort order 100 holds until then.
            var cell = CellProvider.Instance.GetEntityCellViewModel(newProgression.Id, string.Empty, string.Empty, ImagesHelper.Instance.Arrow, ecvm =>
            {
                ecvm.Info.IsLabelEditable = false;
                ecvm.GroupID = newProgression.AppointmentStatusId.ToString();
                ecvm.SortOrder = 100;
            });

            _linkedProgressions.Add(cell);

            await DM.CDB.InsertAsync(newProgression);

            var vm = new AppointmentStatusProgressionDetailViewModel(newProgression.Id, true, UpdateStatusProgressionCell);

            // The detail view model is initialised before its page is created and pushed.
            await vm.Initialize();

            var page = ViewFactory.CreatePage(vm);

            await FormsNavigator.Instance.PushAsync(page);
        }

        /// <summary>
        /// Finds the linked cell by progression id. Cast requires every linked cell to be an
        /// EntityCellViewModel. A null newStatus clears the title and subtitle and sets the sort
        /// order to 0.
        /// </summary>
        void UpdateStatusProgressionCell(int statusProgressionId, AppointmentStatus newStatus)
        {
            var cell = _linkedProgressions.Cast<EntityCellViewModel>().FirstOrDefault(x => x.EntityId == statusProgressionId);

            //Could be the case that, by the time this is called, the linked Progression VM has gone out of scope (due to navigation)
            if (cell is null)
                return;

            cell.SetTitle(newStatus?.CodeNumber);
            cell.Subtitle = newStatus?.Value;
            cell.SortOrder = newStatus?.SortOrder ?? 0;
        }

        /// <summary>
        /// Detaches all six handlers attached in LoadData, so later value changes on these cells no
        /// longer reach this view model.
        /// </summary>
        public override Task OnViewDisappearing()
        {
            _showBoolCell.ValueChanged -= ShowBool_ValueChanged;
            _syncBoolCell.ValueChanged -= SyncBool_ValueChanged;
            _selectBoolCell.ValueChanged -= SelectBool_ValueChanged;
            _startBoolCell.ValueChanged -= StartBool_ValueChanged;
            _stopBoolCell.ValueChanged -= StopBool_ValueChanged;
            _holdBoolCell.ValueChanged -= HoldBool_ValueChanged;

            return base.OnViewDisappearing();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A punch-clock toggle may be enabled only when the other two are false and the global
        /// setting is on. These values are nullable bools, so a null sibling compares unequal to
        /// false and also keeps the toggle disabled.
        /// </summary>
        bool ShouldHoldBeEnabled => _startBoolCell.Value == false && _stopBoolCell.Value == false && SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange;
        bool ShouldStartBeEnabled => _stopBoolCell.Value == false && _holdBoolCell.Value == false && SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange;
        bool ShouldStopBeEnabled => _startBoolCell.Value == false && _holdBoolCell.Value == false && SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange;
        #endregion

        #region Fields
        /// <summary>
        /// canEdit is fixed at construction. currentStatus is the status every cell reads and every
        /// handler writes.
        /// </summary>
        private bool _canEdit;
        AppointmentStatus _currentStatus;

        /// <summary>
        /// Holds the cells shown in the progressions section. AddStatusProgression appends to it,
        /// and UpdateStatusProgressionCell searches it.
        /// </summary>
        private List<ICellViewModel> _linkedProgressions;
        /// <summary>
        /// Assigned in LoadData. The handlers, the Should properties and OnViewDisappearing all
        /// expect LoadData to have run first.
        /// </summary>
        private EntityBoolCellViewModel _showBoolCell;
        private EntityBoolCellViewModel _selectBoolCell, _syncBoolCell, _startBoolCell, _stopBoolCell, _holdBoolCell;
        #endregion
    }
}
