/*
 * Builds the wrap-up screen for an appointment status change: it lists the work still open on the
 * current order as sections, covering open order segments, incomplete inspections and checklists,
 * running punch clocks, in-progress purchase orders, and unsigned order or appointment signatures.
 * LoadDataAction resets the shared bypass flags, counters and missing-data flag, then fills each
 * section the user has rights to view. Each SetCanByPass helper recomputes one flag and then
 * CanConfirm. The counters also change while the screen is open, through stopped-timer and
 * deleted-signature messages, completing a segment, and returning from signature capture. Confirm
 * may offer a follow-up appointment, closes the modal and then saves the new status through
 * HandleStatusChange.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Database;
using Common.Helpers;
using Forms.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Extensions;
using Common.Sync;
using ViewModels;
using Common.Attributes;
using Forms.Views;
using System.Threading;
using SQLite;
using Forms.Providers;
using Pelravel.MobileServices.Abstractions;
using System;
using TaskModel = Common.Models.Generated.Task;

namespace Forms.ViewModels
{
    /// <summary>
    /// Wrap-up list shown between picking a new appointment status and saving it; confirmation is
    /// allowed only when every section can be bypassed and no row reports missing data.
    /// </summary>
    [ViewType(typeof(AppointmentWrapUpPage))]
    public class AppointmentWrapUpViewModel : MultiEntityListViewModel
    {
        /// <summary>
        /// Signature cells kept after loading so the bypass checks and the Confirm prompt count can
        /// recount unsigned ones (Attachment == null) without reloading.
        /// </summary>
        private IEnumerable<EntitySignatureCellViewModel> _orderSignatureCells;
        private IEnumerable<EntitySignatureCellViewModel> _appointmentSignatureCells;

        /// <summary>
        /// Status the appointment is moving to; HandleStatusChange writes its Id to the current
        /// appointment.
        /// </summary>
        private AppointmentStatus _newStatus;
        private AppointmentStatus _oldStatus;
        /// <summary>
        /// Right state passed to every WRAP_UP edit check that decides whether a section may be
        /// bypassed.
        /// </summary>
        private RightState _byPassState;

        /// <summary>
        /// One flag per section, each true when that section does not block confirmation;
        /// LoadDataAction starts them all at true, so a section that is not shown never blocks.
        /// </summary>
        private bool _canByPassOrderSegments;
        private bool _canByPassInspections;
        private bool _canByPassChecklists;
        private bool _canByPassPunchClocks;
        private bool _canByPassOrderSignatures;
        private bool _canBypassPurchaseOrders;
        private bool _canByPassAppointmentSignatures;

        /// <summary>
        /// Signature-capture handshake: SignatureStarted sets _isCapturingSignature so
        /// subscriptions survive the page disappearing, and SignatureActive sets
        /// _isReturningFromSignature so the next appearance recomputes signature flags.
        /// </summary>
        private bool _isReturningFromSignature = false;
        private bool _isCapturingSignature = false;
        /// <summary>
        /// Stays true once any loaded row reports missing data, and then blocks Confirm regardless
        /// of rights.
        /// </summary>
        private bool _isDataMissing = false;

        /// <summary>
        /// Outstanding item counts; they feed the bypass checks and the total that decides whether
        /// Confirm offers a follow-up appointment.
        /// </summary>
        private int _numManualPunchClocks = 0;
        private int _numInspections = 0;
        private int _numChecklists = 0;
        private int _numOrderSegments = 0;
        private int _numPurchaseOrders = 0;

        private ICommand _requiredSectionCommand;
        private bool _canConfirm;
        private ICommand _confirmCommand;

        /// <summary>
        /// Section titles whose rows pull-to-refresh scans for missing data; PullToRefresh matches
        /// them against each section's LocalizationKey.
        /// </summary>
        private string[] _sectionsWithMissingData = new string[] { LLR.Instance.MobileIncompleteOrderSegments,
            LLR.Instance.MobileIncompleteInspections, LLR.Instance.IncompletePurchaseOrders };

        /// <summary>
        /// Both statuses come from the caller; _oldStatus is passed on to the status-change
        /// handling after confirmation.
        /// </summary>
        public AppointmentWrapUpViewModel(AppointmentStatus oldStatus, AppointmentStatus newStatus)
        {
            // Search is off and refresh is only enabled under the new sync setting; RefreshCommand
            // drives PullToRefresh.
            SearchEnabled = false;
            DisplayOrderHeader = false;
            LocalizationKey = LLR.Instance.MobileAppointmentWrapUp;
            _oldStatus = oldStatus;
            _newStatus = newStatus;
            RefreshEnabled = AppSettings.UseNewSync;
            // Cancel closes the wrap-up, as Confirm does; the status picker was already set back.
            CancelActionWithToken = (token) => FormsNavigator.Instance.PopModalAsync();
        }

        /// <summary>
        /// Disposes the signature cells created by the last load before the base release runs; the
        /// ?? guards cover a load that never reached the signature sections.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            foreach (var cvm in _orderSignatureCells ?? Enumerable.Empty<EntitySignatureCellViewModel>())
            {
                cvm.Dispose();
            }

            foreach (var cvm in _appointmentSignatureCells ?? Enumerable.Empty<EntitySignatureCellViewModel>())
            {
                cvm.Dispose();
            }

            _orderSignatureCells = null;
            _newStatus = null;
            _oldStatus = null;

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Runs on first load and again after pull-to-refresh or a delete message, so every flag
        /// and counter is reset first; otherwise an earlier load's warnings or counts would carry
        /// over.
        /// </summary>
        protected override async Task LoadDataAction()
        {
            _canByPassOrderSegments = true;
            _canByPassInspections = true;
            _canByPassChecklists = true;
            _canByPassPunchClocks = true;
            _canByPassOrderSignatures = true;
            _canBypassPurchaseOrders = true;
            _canByPassAppointmentSignatures = true;

            _isDataMissing = false;

            _numManualPunchClocks = 0;
            _numInspections = 0;
            _numChecklists = 0;
            _numOrderSegments = 0;
            _numPurchaseOrders = 0;

            _byPassState = _newStatus.Closed == true
                ? RightState.Completed
                : RightState.Completed;

            // Sections from CreateSectionCollection come first; each block below appends one
            // section only when it has rows.
            var sectionList = CreateSectionCollection().ToList();

            // ORDER SEGMENTS            
            if (SettingsAbstraction.Instance.IsVista && SettingsAbstraction.Instance.OrderSegmentStatusEnabled
                && PermissionManager.Instance.CheckRightForWrapUp<OrderSegment>(RightAction.View, "ORDER_SEGMENT"))
            {
                // Open segments of the current order. The LEFT JOIN with IFNULL treats a segment
                // with no status, or a status missing from OrderSegmentStatus, as neither
                // completed nor closed, so it is listed.
                var orderSegments = await DM.CDB.QueryAsync<OrderSegment>
                    ($@"SELECT os.{nameof(OrderSegment.Id)}, os.{nameof(OrderSegment.SegmentNumber)}, os.{nameof(OrderSegment.Description)}, os.{nameof(OrderSegment.ModifierId)}, os.{nameof(OrderSegment.OrderSegmentStatusId)}, os.{nameof(OrderSegment.LastIntegratedDateTime)}
                    FROM {nameof(OrderSegment)} os LEFT JOIN {nameof(OrderSegmentStatus)} oss ON os.{nameof(OrderSegment.OrderSegmentStatusId)} = oss.{nameof(OrderSegmentStatus.Id)}
                    WHERE os.{nameof(OrderSegment.OrderId)} = {ViewModelCache.Instance.OrderId} AND os.{nameof(OrderSegment.IsDeleted)} = 0 AND IFNULL(oss.{nameof(OrderSegmentStatus.IsCompletedStatus)}, 0) = 0 AND IFNULL(oss.{nameof(OrderSegmentStatus.IsClosedStatus)}, 0) = 0");

                if (orderSegments?.Any() == true)
                {
                    foreach (var orderSegment in orderSegments)
                    {
                        // Modifier and status are fetched one segment at a time, so a load makes
                        // two extra lookups per open segment.
                        orderSegment.Modifier = await DM.CDB.FindAsync<Modifier>(x => x.Id == orderSegment.ModifierId);
                        orderSegment.OrderSegmentStatus = await DM.CDB.FindAsync<OrderSegmentStatus>(x => x.Id == orderSegment.OrderSegmentStatusId);
                    }

                    // Counted before SetCanByPassOrderSegments, which reads _numOrderSegments.
                    _numOrderSegments = orderSegments.Count;

                    SetCanByPassOrderSegments();

                    // Rows get CompleteOrderSegment as their button action; the edit-any-target
                    // right is passed on to the cell provider.
                    var rows = await CellProvider.Instance.GetOrderSegmentCellViewModels(orderSegments, PermissionManager.Instance.HasRightAnyTarget<OrderSegment>(RightAction.Edit, RightState.Any), CompleteOrderSegment);

                    if (!_isDataMissing)
                    {
                        // Only checked while still false, so one section with missing data keeps
                        // Confirm disabled even if later sections are complete.
                        _isDataMissing = rows.Any(x => x.IsDataMissing);
                    }

                    // Sections that block confirmation get the warning icon and
                    // RequiredSectionCommand; the third argument is 0 when the section blocks and
                    // 1 otherwise.
                    sectionList.Add(CreateSection(LLR.Instance.MobileIncompleteOrderSegments, _canByPassOrderSegments ? string.Empty : FontIconHelper.Instance.Warning, _canByPassOrderSegments ? 1 : 0, rows, RequiredSectionCommand));
                }
            }

            // INCOMPLETE INSPECTIONS
            if (PermissionManager.Instance.CheckRightForWrapUp<Inspection>(RightAction.View, "INSPECTION"))
            {
                var inspectionLines = await DM.CDB.GetInspectionOrderLines(ViewModelCache.Instance.OrderId, showAll: false);
                if (inspectionLines != null && inspectionLines.Any())
                {
                    // Inspections are bypassable with the WRAP_UP edit right, or when the user
                    // cannot view inspections at all; there is no per-item count, so completing
                    // one does not unblock the section until data is reloaded.
                    _canByPassInspections = PermissionManager.Instance.HasRight<Inspection>(RightAction.Edit, "WRAP_UP", _byPassState)
                    || !PermissionManager.Instance.HasRight<Inspection>(RightAction.View, RightState.Any);

                    List<EntityCellViewModel> cellViewModels = new List<EntityCellViewModel>();
                    // Cells are built one at a time, newest line first, because each cell view
                    // model is awaited.
                    foreach (var line in inspectionLines.OrderByDescending(x => x.CreatedDateTime)) cellViewModels.Add(await CellProvider.Instance.GetMultiInspectionLineCellViewModel(line, null, true));

                    if (!_isDataMissing)
                    {
                        _isDataMissing = cellViewModels.Any(x => x.IsDataMissing);
                    }

                    _numInspections = cellViewModels.Count();
                    sectionList.Add(CreateSection(LLR.Instance.MobileIncompleteInspections, _canByPassInspections ? string.Empty : FontIconHelper.Instance.Warning, _canByPassInspections ? 1 : 0, cellViewModels, RequiredSectionCommand));
                }
            }

            // INCOMPLETE CHECKLISTS
            var checklistCellViewModels = new List<EntityCellViewModel>();

            // Inventory and task checklists share one list and therefore one section; each source
            // is added only when its own view right passes.
            if (PermissionManager.Instance.CheckRightForWrapUp<Inventory>(RightAction.View, "INVENTORY"))
            {
                var inventoryLines = await DM.CDB.GetInventoryOrderLinesWithIncompleteChecklists(ViewModelCache.Instance.OrderId, false);

                if (inventoryLines.Any())
                {
                    checklistCellViewModels.AddRange(inventoryLines
                        .OrderByDescending(x => x.CreatedDateTime)
                        .Select(x => CellProvider.Instance.GetChecklistCellViewModel(x))
                        .ToList());
                }
            }

            if (PermissionManager.Instance.CheckRightForWrapUp<TaskModel>(RightAction.View, "TASK"))
            {
                var taskLines = await DM.CDB.GetTaskOrderLinesWithIncompleteChecklists(ViewModelCache.Instance.OrderId, false);

                if (taskLines.Any())
                {
                    checklistCellViewModels.AddRange(taskLines
                        .OrderByDescending(x => x.CreatedDateTime)
                        .Select(x => CellProvider.Instance.GetChecklistCellViewModel(x))
                        .ToList());
                }
            }

            if (checklistCellViewModels.Any())
            {
                // The checklist count is set only when at least one incomplete checklist exists
                // from either source.
                _numChecklists = checklistCellViewModels.Count();

                // Uses the string entity name "Checklist" rather than a model type, with the same
                // rule as inspections: WRAP_UP edit right, or no view right at all.
                _canByPassChecklists = PermissionManager.Instance.HasRight(RightAction.Edit, "Checklist", "WRAP_UP", _byPassState)
                    || !PermissionManager.Instance.HasRight(RightAction.View, "Checklist", RightState.Any);

                sectionList.Add(CreateSection(LLR.Instance.IncompleteChecklistsHeader, _canByPassChecklists ? string.Empty : FontIconHelper.Instance.Warning, _canByPassChecklists ? 1 : 0, checklistCellViewModels, RequiredSectionCommand));
            }

            // PUNCH CLOCKS
            if (PermissionManager.Instance.CheckRightForWrapUp<PunchClock>(RightAction.View, "PUNCHCLOCK"))
            {
                // Only timers still running on this order count; stopped or deleted punch clocks
                // are not shown.
                var punchClocks = await DM.CDB.QueryAsync<PunchClock>($@"SELECT * FROM {nameof(PunchClock)} WHERE {nameof(PunchClock.OrderId)} = {ViewModelCache.Instance.OrderId}
                AND {nameof(PunchClock.TimerRunning)} = 1 AND {nameof(PunchClock.IsDeleted)} = 0");

                if (punchClocks?.Any() == true)
                {
                    // Loads just the segments referenced by the running punch clocks, then their
                    // statuses, and attaches both so the punch clock cells can show segment and
                    // status details.
                    var orderSegments = await DM.CDB.QueryAsync<OrderSegment>($@"SELECT Id, SegmentNumber, OrderSegmentStatusId, LastIntegratedDateTime FROM OrderSegment
                                WHERE IsDeleted = 0 AND Id IN ({string.Join(", ", punchClocks.SelectDistinct(x => x.OrderSegmentId))}) ORDER BY Id");

                    var orderSegmentStatuses = await DM.CDB.QueryAsync<OrderSegmentStatus>($@"SELECT Id, IsClosedStatus FROM OrderSegmentStatus
                                WHERE Id IN ({string.Join(", ", orderSegments.WhereSelect(s => s.OrderSegmentStatusId.HasValue, s => s.OrderSegmentStatusId))}) ORDER BY Id");
                    foreach (var orderSegment in orderSegments)
                    {
                        orderSegment.OrderSegmentStatus = orderSegmentStatuses.FirstOrDefault(x => x.Id == orderSegment.OrderSegmentStatusId);
                    }
                    foreach (var pcStopped in punchClocks)
                    {
                        pcStopped.OrderSegment = orderSegments.FirstOrDefault(x => x.Id == pcStopped.OrderSegmentId);
                    }

                    #region All punch clocks with status not set to automatic at the time of integration
                    // Manually started timers block confirmation unless the user has the WRAP_UP
                    // edit right; each one is built against the new status.
                    var pcNonAutomaticStatus = punchClocks.WhereSelect(x => !x.StartedByStatusChange, x => CellProvider.Instance.GetMultiPunchClockCellViewModelForWrapUp(x, _newStatus)).ToList();
                    if (pcNonAutomaticStatus.Any())
                    {
                        // The count is decremented by the TimerStopped message in OnViewAppearing.
                        // Example: two running manual timers and no edit right keep Confirm
                        // disabled until both stop and the count reaches 0.
                        _numManualPunchClocks = pcNonAutomaticStatus.Count;
                        SetCanByPassPunchClocks();

                        if (!_isDataMissing)
                        {
                            _isDataMissing = pcNonAutomaticStatus.Any(x => x.IsDataMissing);
                        }

                        sectionList.Add(CreateSection(LLR.Instance.MobileRunningPunchClocks, _canByPassPunchClocks ? string.Empty : FontIconHelper.Instance.Warning, _canByPassPunchClocks ? 1 : 0, pcNonAutomaticStatus, RequiredSectionCommand));
                    }
                    #endregion

                    #region All punch clocks with status automatic at time of integration
                    // Timers started by a status change go in a separate section with no warning
                    // icon or command, and they never affect the bypass flags or the count.
                    var pcAutomaticStatus = punchClocks.WhereSelect(x => x.StartedByStatusChange, x => CellProvider.Instance.GetMultiPunchClockCellViewModelForWrapUp(x, _newStatus));
                    if (pcAutomaticStatus.Any())
                    {
                        sectionList.Add(CreateSection(LLR.Instance.MobileRunningPunchClocksStartedByStatus, 1, pcAutomaticStatus));
                    }
                    #endregion
                }
            }

            // INCOMPLETE PURCHASE ORDERS
            if (PermissionManager.Instance.CheckRightForWrapUp<PurchaseOrder>(RightAction.View, "PURCHASE_ORDER"))
            {
                // In-progress purchase orders for this order, filtered by the last logged-in user.
                var purchaseOrders = await Common.Database.DM.CDB.GetPurchaseOrders(ViewModelCache.Instance.OrderId, AppSettings.LastLoggedInUserId, getInprogress: true);

                if (purchaseOrders != null && purchaseOrders.Any())
                {
                    // Same rule as inspections: WRAP_UP edit right, or no view right on purchase
                    // orders.
                    _canBypassPurchaseOrders = PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.Edit, "WRAP_UP", _byPassState)
                    || !PermissionManager.Instance.HasRight<PurchaseOrder>(RightAction.View, RightState.Any);

                    var cellViewModels = new List<EntityCellViewModel>();
                    foreach (var p in purchaseOrders.OrderByDescending(x => x.CreatedDateTime)) cellViewModels.Add(await CellProvider.Instance.GetPurchaseOrderViewModels(p));

                    _numPurchaseOrders = cellViewModels.Count();

                    if (!_isDataMissing)
                    {
                        _isDataMissing = cellViewModels.Any(x => x.IsDataMissing);
                    }

                    // ?? "" keeps the title non-null if the localized text is missing.
                    sectionList.Add(CreateSection(LLR.Instance.IncompletePurchaseOrders ?? "", _canBypassPurchaseOrders ? string.Empty : FontIconHelper.Instance.Warning, _canBypassPurchaseOrders ? 1 : 0, cellViewModels, RequiredSectionCommand));
                }
            }

            // ORDER SIGNATURES
            if (PermissionManager.Instance.CheckSignatureRightForWrapUp<Order>("SUMMARY"))
            {
                // Field visibility settings for Order are loaded first so the user-defined
                // signature fields follow the mobile show, required and sort settings.
                var t = await DM.CDB.QueryAsync<FieldVisibilitySettings>
                    (@$"SELECT EntityType, FieldName, ScreenName,
                                      ShowOnMobile, Required, 
                                      EditableOnMobile, MobileSortOrder
                            FROM FieldVisibilitySettings
                            WHERE IsDeleted = 0 AND EntityType == '{nameof(Order)}'");

                // Only SIGNATURE-type user-defined fields of the current order are returned,
                // unlocked and in wrap-up mode.
                var rows = await ModelEntityExtensions.UserDefinedCellViewModels(ViewModelCache.Instance.CurrentOrder, subType: "", typeFilter: "SIGNATURE", locked: false, visibilitySettings: t, forWrapUpScreen: true);

                // Materialized with ToList so the later recounts of unsigned cells see the same
                // instances that are shown and later disposed.
                _orderSignatureCells = rows.Cast<EntitySignatureCellViewModel>().ToList();

                if (_orderSignatureCells.Any())
                {
                    if (!_isDataMissing)
                    {
                        _isDataMissing = _orderSignatureCells.Any(x => x.IsDataMissing);
                    }

                    // Computes whether unsigned order signatures block confirmation; the section
                    // is shown even when all are already signed.
                    SetCanByPassOrderSignatures();
                    sectionList.Add(CreateSection(LLR.Instance.MobileRequiredOrderSignaturesSectionTitle, _canByPassOrderSignatures ? string.Empty : FontIconHelper.Instance.Warning, _canByPassOrderSignatures ? 1 : 0, _orderSignatureCells, RequiredSectionCommand));
                }
            }

            // APPOINTMENT SIGNATURES
            if (SettingsAbstraction.Instance.AllowToCaptureSignatureOnAppointmentSummary
                && PermissionManager.Instance.CheckSignatureRightForWrapUp<Appointment>("SUMMARY"))
            {
                // Same flow as order signatures, but for the current appointment's fields, and
                // only when the setting allows capturing signatures on the appointment summary.
                var appV = await DM.CDB.QueryAsync<FieldVisibilitySettings>
                    (@$"SELECT EntityType, FieldName, ScreenName,
                                      ShowOnMobile, Required, 
                                      EditableOnMobile, MobileSortOrder
                            FROM FieldVisibilitySettings
                            WHERE IsDeleted = 0 AND EntityType == '{nameof(Appointment)}'");

                var rows = await ModelEntityExtensions.UserDefinedCellViewModels(ViewModelCache.Instance.CurrentAppointment, subType: "", typeFilter: "SIGNATURE", locked: false, visibilitySettings: appV, forWrapUpScreen: true);

                _appointmentSignatureCells = rows.Cast<EntitySignatureCellViewModel>().ToList();

                if (_appointmentSignatureCells.Any())
                {
                    if (!_isDataMissing)
                    {
                        _isDataMissing = _appointmentSignatureCells.Any(x => x.IsDataMissing);
                    }

                    SetCanByPassAppointmentSignatures();
                    sectionList.Add(CreateSection(LLR.Instance.MobileRequiredAppointmentSignaturesSectionTitle, _canByPassAppointmentSignatures ? string.Empty : FontIconHelper.Instance.Warning, _canByPassAppointmentSignatures ? 1 : 0, _appointmentSignatureCells, RequiredSectionCommand));
                }
            }

            // Recomputed once at the end because the inspection, checklist and purchase-order
            // flags are set directly rather than through a helper that calls SetCanConfirm.
            SetCanConfirm();

            // Null sections are dropped before the list is ordered by SortOrder and replaces the
            // displayed sections.
            Reset(sectionList.Where(x => x != null).OrderBy(x => x.SortOrder));
        }

        public string OldStatusValue => _oldStatus?.Value;
        public string NewStatusValue => _newStatus?.Value;

        /// <summary>
        /// Created lazily and shared by every blocking section; tapping one only shows the
        /// required-items alert.
        /// </summary>
        public ICommand RequiredSectionCommand => _requiredSectionCommand
                       ?? (_requiredSectionCommand = new AsyncRelayCommand(DisplayRequiredSection));

        private Task DisplayRequiredSection(CancellationToken token = default)
        {
            return FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileWrapUpRequiredTitle,
                 LLR.Instance.MobileWrapUpRequired, LLR.Instance.Ok);
        }

        public bool CanConfirm
        {
            get { return _canConfirm; }
            set
            {
                SetProperty(ref _canConfirm, value);
            }
        }

        /// <summary>
        /// A single false flag or missing data disables Confirm. Example: all sections bypassable
        /// but one inspection row with IsDataMissing gives false.
        /// </summary>
        private void SetCanConfirm()
        {
            CanConfirm = _canByPassOrderSegments && _canByPassInspections && _canByPassChecklists && _canByPassPunchClocks && _canByPassOrderSignatures
                && _canBypassPurchaseOrders && _canByPassAppointmentSignatures && !_isDataMissing;
        }

        #region commands

        public ICommand ConfirmCommand => _confirmCommand ??
            (_confirmCommand = new AsyncRelayCommand(ExecuteConfirmCommand));

        /// <summary>
        /// IsLoading is set before any await, so a second tap during the dialog or save returns
        /// immediately.
        /// </summary>
        private async Task ExecuteConfirmCommand(CancellationToken token = default)
        {
            // prevent accidental double/triple tap
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            // The follow-up prompt is offered only to users with the WRAP_UP add right on
            // appointments; others go straight to closing and saving.
            if (PermissionManager.Instance.HasRight<Appointment>(RightAction.Add, "WRAP_UP"))
            {
                // Outstanding items left in the counters, plus unsigned order signatures. Example:
                // 2 open segments, 1 running manual timer and 1 unsigned order signature give 4,
                // so the prompt appears.
                int totalPrompts = _numOrderSegments + _numInspections + _numChecklists + _numManualPunchClocks + _numPurchaseOrders
                    + (_orderSignatureCells?.Count(x => x.Attachment == null) ?? 0);

                if (totalPrompts > 0)
                {
                    var createApp = await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.MobileCreateFollowUpAppointment, LLR.Instance.Cancel, null, new[] { LLR.Instance.Yes, LLR.Instance.No });
                    // Yes creates the follow-up appointment and then continues, No continues
                    // without one, and Cancel or a dismissed sheet (null) stops without saving and
                    // re-enables the button.
                    if (createApp == LLR.Instance.Yes)
                    {
                        await Helpers.EntityCreator.CreateAppointment(ViewModelCache.Instance.OrderId, SettingsAbstraction.Instance.IsVista, shouldInitializeViewModelCache: false);
                    }
                    else if (createApp == null || createApp == LLR.Instance.Cancel)
                    {
                        IsLoading = false;
                        return;
                    }
                }
            }

            // The modal is closed before the status is saved, so errors from HandleStatusChange
            // are shown as alerts after the wrap-up screen has gone.
            await FormsNavigator.Instance.PopModalAsync();
            await HandleStatusChange();
            IsLoading = false;
        }

        /// <summary>
        /// Public so callers can save a status change without going through Confirm; it uses the
        /// statuses given to the constructor.
        /// </summary>
        public async Task HandleStatusChange()
        {
            try
            {
                // Stop periodic services while we're updating the status
                await MobileApp.CurrentApp.StopPeriodicServicesOnStatusChange();
                // The status picker label shows a saving message until the finally block clears
                // it.
                ViewModelCache.Instance.UpdateAppointmentStatusPickerLabel?.Invoke(LLR.Instance.MobileAppointmentSaving);

                // The new status is written and saved before the shared status-change handling
                // runs with both statuses.
                ViewModelCache.Instance.CurrentAppointment.AppointmentStatusId = _newStatus.Id;                
                await DM.CDB.UpdateAsync(ViewModelCache.Instance.CurrentAppointment);
                await ViewModelCache.Instance.HandleAppointmentStatusChangeAsync(ViewModelCache.Instance.CurrentAppointment, _newStatus, _oldStatus);
            }
            catch (Exception ex)
            {
                // Failures are reported to the user rather than thrown; the finally block still
                // clears the label and restarts periodic services.
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, ex.Message, LLR.Instance.Ok);
            }
            finally
            {
                ViewModelCache.Instance.UpdateAppointmentStatusPickerLabel?.Invoke(string.Empty);
                await MobileApp.CurrentApp.StartPeriodicServices();
            }
        }
        #endregion

        #region Interface Methods
        /// <summary>
        /// Returning from a picker screen only clears the flag; OnViewDisappearing skipped
        /// unsubscribing in that case, so the existing subscriptions are still active.
        /// </summary>
        public override async Task OnViewAppearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                MobileApp.CurrentApp.IsPickerScreenShowing = false;
                return;
            }

            // Each stopped timer lowers the manual count by one and recomputes the punch clock
            // flag and CanConfirm.
            await TogglePunchClockMessage<AppointmentWrapUpViewModel>(this, "TimerStopped", x =>
            {
                _numManualPunchClocks--;
                SetCanByPassPunchClocks();
            });

            // A deleted signature changes the unsigned counts, so both signature flags are
            // recomputed from the stored cells.
            await ToggleActionMessage<AppointmentWrapUpViewModel>(this, "SignatureDeleted", x =>
            {
                SetCanByPassOrderSignatures();
                SetCanByPassAppointmentSignatures();
            });

            // Back from signature capture: the signatures may now have attachments, so both flags
            // are recomputed and the capture state is cleared before returning early, skipping the
            // base appearing logic.
            if (_isReturningFromSignature)
            {
                SetCanByPassOrderSignatures();
                SetCanByPassAppointmentSignatures();
                _isCapturingSignature = false;
                _isReturningFromSignature = false;

                // A delete message for this page reloads the whole list; the load is started
                // without waiting for it.
                await ToggleDeleteMessage<AppointmentWrapUpViewModel>(this, Helpers.MessagingCenterHelper.GetDeleteMessageForPage(this), idh =>
                {
                    LoadData().ConfigureAwait(false);
                });
                return;
            }

            // At point signature is selected will be set to false
            if (!_isCapturingSignature)
            {
                // These two subscriptions were kept when the page disappeared during capture, so
                // they are registered again only when no capture is in progress.
                await ToggleActionMessage<AppointmentWrapUpViewModel>(this, "SignatureActive", s => _isReturningFromSignature = true);

                await ToggleActionMessage<AppointmentWrapUpViewModel>(this, "SignatureStarted", s => _isCapturingSignature = true);
            }
            // Cleared after the check, so the next disappearance unsubscribes normally unless
            // SignatureStarted arrives again.
            _isCapturingSignature = false;

            await base.OnViewAppearing();
        }

        /// <summary>
        /// Passing null as the handler matches each subscription made in OnViewAppearing; nothing
        /// is touched while a picker screen is showing, so the page keeps its handlers.
        /// </summary>
        public override Task OnViewDisappearing()
        {
            if (MobileApp.CurrentApp.IsPickerScreenShowing)
            {
                return Task.CompletedTask;
            }

            TogglePunchClockMessage<AppointmentWrapUpViewModel>(this, "TimerStopped", null).ConfigureAwait(false);
            ToggleActionMessage<AppointmentWrapUpViewModel>(this, "SignatureDeleted", null).ConfigureAwait(false);
            // While a signature is being captured, the SignatureActive and SignatureStarted
            // handlers stay registered so the return from capture is noticed.
            if (!_isCapturingSignature)
            {
                ToggleActionMessage<AppointmentWrapUpViewModel>(this, "SignatureActive", null).ConfigureAwait(false);

                ToggleActionMessage<AppointmentWrapUpViewModel>(this, "SignatureStarted", null).ConfigureAwait(false);
            }
            return base.OnViewDisappearing();
        }
        #endregion

        /// <summary>
        /// Bypassable when no order signature cell lacks an attachment (including when none were
        /// loaded) or the user has the WRAP_UP edit right on orders.
        /// </summary>
        private void SetCanByPassOrderSignatures()
        {
            _canByPassOrderSignatures = (_orderSignatureCells?.Count(x => x.Attachment == null) ?? 0) == 0
                || PermissionManager.Instance.HasRight<Order>(RightAction.Edit, "WRAP_UP", _byPassState);

            SetCanConfirm();
        }

        /// <summary>
        /// Same rule as order signatures, applied to the appointment's signature cells with the
        /// WRAP_UP edit right on appointments.
        /// </summary>
        private void SetCanByPassAppointmentSignatures()
        {
            _canByPassAppointmentSignatures = (_appointmentSignatureCells?.Count(x => x.Attachment == null) ?? 0) == 0
                || PermissionManager.Instance.HasRight<Appointment>(RightAction.Edit, "WRAP_UP", _byPassState);

            SetCanConfirm();
        }

        /// <summary>
        /// Only manually started timers are counted here; timers started by a status change never
        /// block.
        /// </summary>
        private void SetCanByPassPunchClocks()
        {
            _canByPassPunchClocks = _numManualPunchClocks == 0 || PermissionManager.Instance.HasRight<PunchClock>(RightAction.Edit, "WRAP_UP", _byPassState);

            SetCanConfirm();
        }

        /// <summary>
        /// Bypassable when no open segments remain, with the WRAP_UP edit right, or when the user
        /// has no edit right on any segment target.
        /// </summary>
        private void SetCanByPassOrderSegments()
        {
            _canByPassOrderSegments = _numOrderSegments == 0 || PermissionManager.Instance.HasRight<OrderSegment>(RightAction.Edit, "WRAP_UP", _byPassState)
                || !PermissionManager.Instance.HasRightAnyTarget<OrderSegment>(RightAction.Edit, RightState.Any);

            SetCanConfirm();
        }

        /// <summary>
        /// Button action of each order segment row; after the user agrees, it moves the segment to
        /// the first non-deleted completed status found.
        /// </summary>
        public async Task CompleteOrderSegment(EntityButtonCellViewModel ebcvm)
        {
            if (await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, LLR.Instance.MobileOrderSegmentStatusCompletePrompt,
                 LLR.Instance.Yes, LLR.Instance.No))
            {
                var os = await DM.CDB.GetByIdAsync<OrderSegment>(ebcvm.EntityId);
                var oss = await DM.CDB.FindAsync<OrderSegmentStatus>(x => x.IsCompletedStatus == true && !x.IsDeleted);

                // With no completed status defined nothing is changed, and the row and count stay
                // as they were.
                if (oss != null)
                {
                    // A LocalChange row records the status field change with its old and new
                    // status ids before the segment itself is updated.
                    await DM.CDB.InsertAsync(new LocalChange()
                    {
                        EntityId = os.Id,
                        EntityType = nameof(OrderSegment),
                        ValueType = EntityHelpers.GetValueType("OrderSegment", "OrderSegmentStatusId"),
                        EntityField = nameof(OrderSegment.OrderSegmentStatusId),
                        OldValue = $"{os.OrderSegmentStatusId}",
                        NewValue = $"{oss.Id}"
                    });

                    os.OrderSegmentStatusId = oss.Id;
                    await DM.CDB.UpdateAsync(os);

                    // One fewer open segment. Example: with 1 open segment and no edit right,
                    // completing it gives 0, and SetCanByPassOrderSegments then allows the section
                    // to be bypassed.
                    _numOrderSegments = _numOrderSegments - 1;
                    // The row is retitled with the new status and its button hidden, so the same
                    // segment cannot be completed twice from this screen.
                    ebcvm.SetTitle(os.SegmentNumber + " - " + oss.Value);
                    ebcvm.ShowButton = false;

                    SetCanByPassOrderSegments();
                }
            }
        }

        /// <summary>
        /// Returns a new command on each access rather than caching one.
        /// </summary>
        public override IAsyncCommand RefreshCommand => new AsyncRelayCommand(PullToRefresh);

        /// <summary>
        /// Only rows reporting missing data in the segment, inspection and purchase order sections
        /// are re-fetched; when no such rows exist, the pull is simply finished.
        /// </summary>
        private async Task PullToRefresh(CancellationToken token = default)
        {
            if (await SyncHelper.InitiatePullToRefresh(this))
            {
                var pullCVMs = new List<EntityCellViewModel>();

                foreach (var sel in Source.Where(x => _sectionsWithMissingData.Contains(x.LocalizationKey)))
                {
                    pullCVMs.AddRange(sel.SelectWhere(x => x as EntityCellViewModel, x => x?.IsDataMissing == true));
                }

                if (pullCVMs.Any())
                {
                    // Ids are split by ItemTypeString: order segments, order line item types (such
                    // as inspections) and purchase orders, each sent as its own list.
                    await SyncDataController.Instance.AppointmentWrapUpPullToRefresh(
                    pullCVMs.WhereSelect(x => x.ItemTypeString == "order segment", x => x.EntityId).ToList(),
                    pullCVMs.WhereSelect(x => SyncHelper.OrderLineItemTypes.Contains(x.ItemTypeString), x => x.EntityId).ToList(),
                    pullCVMs.WhereSelect(x => x.ItemTypeString == "purchase order", x => x.EntityId).ToList());
                }
                else
                {
                    SyncDataController.Instance.FinishPullToRefresh();
                }
            }
            // Reset and reload run whether or not the pull was started, so the list always
            // reflects what is stored locally afterwards.
            SyncHelper.ResetPullToRefresh(this);

            await LoadData();
        }
    }
}
