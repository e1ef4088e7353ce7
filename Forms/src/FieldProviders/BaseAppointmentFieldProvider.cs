/*
 * Builds the list of editable cell view models for an appointment screen and saves appointment
 * status changes made through those cells. GetCellViewModelsWithOrder adds ShipTo and Site cells
 * for the appointment's order to the cells from GetCellViewModelsWithoutOrder. The status and
 * assigned-tech pickers built there are kept in fields, so their change handlers can read each
 * other later. A status change goes through SaveAppointmentStatusAsync, which pauses periodic
 * services, may route to a wrap-up page or a confirmation, then writes the status and restarts the
 * services. A static flag lets a declined change reset the picker without saving again.
 */
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Common.Sync;
using Forms.Providers;
using Forms.ViewModels;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ViewModels;
using ViewModels.Infos;
using Xamarin.Forms;

namespace Forms.FieldProviders
{
    /// <summary>
    /// One instance holds the picker state for the last appointment whose cells it built, so cells
    /// must be built before either change handler can act on them.
    /// </summary>
    public class BaseAppointmentFieldProvider : IAppointmentFieldProvider
    {
        /// <summary>
        /// Kept so the assigned-tech handler can read the current status, for example whether it is
        /// TechEnRoute.
        /// </summary>
        private BaseEntityPickerCellViewModel<AppointmentStatus, PickerCellInfo<AppointmentStatus>, EntityPickerValueHandler<AppointmentStatus>> _statusPicker;
        private EntityPickerViewModel<ServiceTech> _assignedTechPicker;
        /// <summary>
        /// Holds the Id from the most recent GetCellViewModelsWithOrder call; the assigned-tech
        /// handler passes it to TurnTechTrackerOn.
        /// </summary>
        private int _appointmentId;

        /// <summary>
        /// Static, so it is shared by every provider instance. It is set when a status change is
        /// declined, and the next SaveAppointmentStatusAsync call clears it and returns without
        /// saving, for example a call raised by resetting the picker's selection.
        /// </summary>
        private static bool revertStatusChange = false;

        #region Appointment

        /// <summary>
        /// Returns the appointment cells, then appends order ShipTo and Site cells when the user
        /// may view either entity; a null appointment yields an empty list.
        /// </summary>
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModelsWithOrder(Appointment obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            if (obj == null)
            {
                return new List<IPropertyCellViewModel>();
            }

            // Must be set before building cells, because the assigned-tech handler uses this Id
            // when it turns the tech tracker on.
            _appointmentId = obj.Id;
            var cells = (await GetCellViewModelsWithoutOrder(obj, visibilitySettings)).ToList();

            // Either view right is enough to load the Site, because the ShipTo is reached only
            // through the Site's ShipToId.
            if (PermissionManager.Instance.HasRight<ShipTo>(RightAction.View) || PermissionManager.Instance.HasRight<Site>(RightAction.View))
            {
                var apptSync = SettingsAbstraction.Instance.MobileIsEldetia;

                Site orderSite = null;
                ShipTo shipTo = null;

                // Finds the Site whose Id is the SiteId of this appointment's order. It stays null
                // when the appointment has no OrderId or no row matches.
                orderSite = obj.OrderId == null ? null : await DM.CDB.FindWithQueryAsync<Site>($"SELECT Id, SiteNumber, SiteName, Notes, ShipToId " +
                    $"FROM Site WHERE Id IN (SELECT SiteId FROM `Order` " +
                    $"WHERE {nameof(Order.Id)} = {obj.OrderId})");
                // The ShipTo row is loaded only when the Site links to one and the user can view
                // ShipTo; otherwise shipTo stays null and its cells are skipped.
                if (orderSite?.ShipToId != null && PermissionManager.Instance.HasRight<ShipTo>(RightAction.View))
                {
                    shipTo = await ((SQLiteAsyncConnection)DM.CDB).FindAsync<ShipTo>(orderSite.ShipToId);
                }

                if (shipTo != null && PermissionManager.Instance.HasRight<ShipTo>(RightAction.View))
                {
                    // Each entity's cells are built between InitalizeForPropertySession, which
                    // takes that entity's Id and type name, and ResetPropertySession. Skipping the
                    // reset would leave the next entity's cells tied to this one.
                    CellProvider.Instance.InitalizeForPropertySession(shipTo.Id, nameof(ShipTo));

                    // A full Edit right makes the fields editable, and an Edit right with
                    // RightState.Any is enough only for records whose Id is negative.
                    var editable = PermissionManager.Instance.HasRight<ShipTo>(RightAction.Edit)
                        || (PermissionManager.Instance.HasRight<ShipTo>(RightAction.Edit, RightState.Any) && shipTo.Id < 0);

                    // ShipTo fields pass false as the default to GetShowOnMobile, unlike most
                    // appointment fields below, which pass true.
                    FieldVisibilitySettings setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(ShipTo) && x.FieldName == nameof(ShipTo.Attention));
                    if (setting.GetShowOnMobile(false))
                    {
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(ShipTo.Attention), shipTo.Attention), 57, null, false, false, 50, true, editable));
                    }

                    setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(ShipTo) && x.FieldName == nameof(ShipTo.Phone));
                    if (setting.GetShowOnMobile(false))
                    {
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(ShipTo.Phone), shipTo.Phone, LLR.Instance.ShipToPhoneKey), 58, null, false, false, 50, true, editable));
                    }

                    setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(ShipTo) && x.FieldName == nameof(ShipTo.Ext));
                    if (setting.GetShowOnMobile(false))
                    {
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(ShipTo.Ext), shipTo.Ext, LLR.Instance.ShipToExtensionKey), 59, null, false, false, 50, true, editable));
                    }

                    CellProvider.Instance.ResetPropertySession();
                }

                // The Site block is separate from the ShipTo block, so a user with only the Site
                // view right still gets Site cells.
                if (orderSite != null && PermissionManager.Instance.HasRight<Site>(RightAction.View))
                {
                    CellProvider.Instance.InitalizeForPropertySession(orderSite.Id, nameof(Site));

                    // This flag is applied only to the Notes cell; SiteNumber and SiteName are
                    // always built read-only.
                    var editable = PermissionManager.Instance.HasRight<Site>(RightAction.Edit)
                        || (PermissionManager.Instance.HasRight<Site>(RightAction.Edit, RightState.Any) && orderSite.Id < 0);

                    FieldVisibilitySettings setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Site) && x.FieldName == nameof(Site.SiteNumber));
                    if (setting.GetShowOnMobile(false))
                    {
                        // Each cell is built through a factory lambda passed with its visibility
                        // setting, and the value is read from orderSite inside that lambda.
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(Site.SiteNumber), orderSite.SiteNumber), 60, null, false, false, 50, true, false));
                    }

                    setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Site) && x.FieldName == nameof(Site.SiteName));
                    if (setting.GetShowOnMobile(false))
                    {
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(Site.SiteName), orderSite.SiteName), 61, null, false, false, 50, true, false));
                    }

                    setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Site) && x.FieldName == nameof(Site.Notes));
                    if (setting.GetShowOnMobile(false))
                    {
                        // Notes uses GetString with -1 and a label key, while the other Site
                        // fields use GetDisplayString.
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetString(nameof(Site.Notes), orderSite.Notes, -1, LLR.Instance.SiteNotes), 62, null, true, false, 50, true, editable));
                    }

                    CellProvider.Instance.ResetPropertySession();
                }
            }

            return cells;
        }

        /// <summary>
        /// Builds the appointment's own cells: the status picker first, then the assigned tech,
        /// then name, description, number, notes, closure notes, schedule and duration, each
        /// filtered by its visibility setting. A null appointment yields an empty list.
        /// </summary>
        public virtual async Task<IEnumerable<IPropertyCellViewModel>> GetCellViewModelsWithoutOrder(Appointment obj, List<FieldVisibilitySettings> visibilitySettings)
        {
            var cells = new List<IPropertyCellViewModel>();

            if (obj != null)
            {
                #region Get the entity pickers ready

                var appSettings = DependencyManager.GetService<IAppSettings>();
                // An appointment counts as new when its Id is negative or it was created on
                // mobile. This widens both edit rights and the default visibility of the
                // assigned-tech field.
                var editableWhenCreated = obj.Id < 0 || obj.IsCreatedOnMobile;
                // A full Edit right allows editing, and RightState.Any allows it only for new
                // appointments. For example, an appointment with Id -5 is editable with the
                // narrower right, while Id 12 that was not created on mobile is not.
                var appointmentIsEditable = PermissionManager.Instance.HasRight<Appointment>(RightAction.Edit) || (PermissionManager.Instance.HasRight<Appointment>(RightAction.Edit, RightState.Any) && editableWhenCreated);

                // Opens the property session for this appointment; it is closed by
                // ResetPropertySession at the end of this block.
                CellProvider.Instance.InitalizeForPropertySession(obj.Id, nameof(Appointment));
                var apptSync = SettingsAbstraction.Instance.MobileIsEldetia;
                var lastSyncDateRepo = new LastSyncDateRepo();

                // Keeps non-deleted statuses ordered by SortOrder. The appointment's current
                // status is always kept, even if hidden. Any other status must be tech-selectable
                // and have neither its Id nor its CodeNumber listed in
                // MobileStatusesHiddenFromSelection. For example, a current status whose Id is in
                // the hidden list still appears, so the picker can show it.
                var statuses = (await DM.CDB.GetAllWhereAsync<AppointmentStatus>(x => !x.IsDeleted))
                    .OrderBy(x => x.SortOrder)
                    .Where(x => (x.Id == obj.AppointmentStatusId || (!string.IsNullOrWhiteSpace(x.Id.ToString())
                        && x.TechCanSelect == true
                        && !SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection.Contains(x.Id.ToString())
                        && !SettingsAbstraction.Instance.MobileStatusesHiddenFromSelection.Contains(x.CodeNumber))));
                var visibleStatuses = statuses.ToList();

                // All non-deleted progression rows are loaded at once and grouped per status in
                // memory, instead of being queried for each status.
                var progressions = await ((SQLiteAsyncConnection)DM.CDB).Table<AppointmentStatusProgression>().Where(x => !x.IsDeleted).ToListAsync();
                foreach (var status in visibleStatuses)
                {
                    status.AppointmentStatusProgression = progressions.Where(x => x.AppointmentStatusId == status.Id).ToList();
                }

                var setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.AppointmentStatusId));
                // When any progression rows exist, the filtered picker with
                // AppointmentStatusFilteredValueHandler is used; otherwise a plain picker with
                // AppointmentStatusValueHandler.
                if (progressions.Any())
                {
                    // The cast assumes CellBuilder.Build returns the picker built by the lambda,
                    // so it can be stored in _statusPicker.
                    _statusPicker = (BaseEntityPickerCellViewModel<AppointmentStatus, PickerCellInfo<AppointmentStatus>, EntityPickerValueHandler<AppointmentStatus>>)CellBuilder.Build(setting, () =>
                    {
                        var filteredPicker = CellProvider.Instance.GetFilteredPicker<AppointmentStatus>(nameof(Appointment.AppointmentStatusId), obj.AppointmentStatusId, visibleStatuses, true, LLR.Instance.AppointmentStatus, new AppointmentStatusFilteredValueHandler());
                        // Automatic patching is turned off, so a selection is written only through
                        // SaveAppointmentStatusAsync, which can still decline or redirect it.
                        filteredPicker.Info.AutoPatch = false;
                        filteredPicker.SetValueAsync = SaveAppointmentStatusAsync;

                        // Which sync engine counts depends on UseNewSync. While it runs, the
                        // picker shows a loading state with the syncing text.
                        if ((appSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning))
                        {
                            filteredPicker.IsLoading = true;
                            filteredPicker.StatusText = LLR.Instance.MobileAppointmentSyncing;

                            // The timer repeats every five seconds while it returns true. Once the
                            // sync stops, it sets the transitioning text, clears loading and
                            // returns false, which ends the timer.
                            Device.StartTimer(TimeSpan.FromSeconds(5), new Func<bool>(() =>
                            {
                                if ((appSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning))
                                {
                                    return true;
                                }
                                else
                                {
                                    filteredPicker.StatusText = LLR.Instance.MobileAppointmentTransitioning;
                                    filteredPicker.IsLoading = false;
                                    return false;
                                }
                            }));
                        }
                        else if (!string.IsNullOrEmpty(ViewModelCache.Instance.CurrentStatusChangeText))
                        {
                            filteredPicker.IsLoading = true;
                            filteredPicker.StatusText = ViewModelCache.Instance.CurrentStatusChangeText;
                        }

                        return filteredPicker;
                    }, 10, null, true, true, 50, true, true);
                }
                else
                {
                    // Same setup as the filtered branch, but built with GetPicker and without
                    // progression filtering.
                    _statusPicker = (BaseEntityPickerCellViewModel<AppointmentStatus, PickerCellInfo<AppointmentStatus>, EntityPickerValueHandler<AppointmentStatus>>)CellBuilder.Build(setting, () =>
                    {
                        var picker = CellProvider.Instance.GetPicker<AppointmentStatus>(nameof(Appointment.AppointmentStatusId), obj.AppointmentStatusId, visibleStatuses, false, false, false, LLR.Instance.AppointmentStatus, new AppointmentStatusValueHandler());
                        picker.Info.AutoPatch = false;
                        picker.SetValueAsync = SaveAppointmentStatusAsync;

                        if ((appSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning))
                        {
                            picker.IsLoading = true;
                            picker.StatusText = LLR.Instance.MobileAppointmentSyncing;

                            Device.StartTimer(TimeSpan.FromSeconds(5), new Func<bool>(() =>
                            {
                                if ((appSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning))
                                {
                                    return true;
                                }
                                else
                                {
                                    picker.StatusText = LLR.Instance.MobileAppointmentTransitioning;
                                    picker.IsLoading = false;
                                    return false;
                                }
                            }));
                        }
                        else if (!string.IsNullOrEmpty(ViewModelCache.Instance.CurrentStatusChangeText))
                        {
                            picker.IsLoading = true;
                            picker.StatusText = ViewModelCache.Instance.CurrentStatusChangeText;
                        }

                        return picker;
                    }, 10, null, true, true, 50, true, true);
                    // An empty status list shows the error icon; this check exists only in the
                    // plain-picker branch.
                    if (!statuses.Any())
                    {
                        _statusPicker.Icon = ImagesHelper.Instance.ErrorRedSmall;
                    }
                }

                cells.Add(_statusPicker);

                // Assigned Tech
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.AssignedTechId));
                // The assigned-tech field is shown by default only for new appointments.
                if (setting.GetShowOnMobile(editableWhenCreated))
                {
                    // Only the current tech's row is queried, so the picker offers at most that
                    // one tech.
                    var x = await ((SQLiteAsyncConnection)DM.CDB).QueryAsync<ServiceTech>($"SELECT * FROM {nameof(ServiceTech)} WHERE Id = ?", MobileApp.CurrentApp.CurrentTechId);
                    var selectableTechs = x;

                    var assignmentEditableOnMobile = appointmentIsEditable && setting.GetEditableOnMobile(true);

                    // With the tech tracker on, an order appointment assigned to the current tech
                    // is locked once its current status is TechEnRoute.
                    if (assignmentEditableOnMobile && SettingsAbstraction.Instance.TechTrackerEnabled && obj.OrderId != null && obj.AssignedTechId == MobileApp.CurrentApp.CurrentTechId)
                    {
                        var status = await DM.CDB.GetByIdAsync<AppointmentStatus>(obj.AppointmentStatusId);

                        if (status?.TechEnRoute == true)
                        {
                            assignmentEditableOnMobile = false;
                        }
                    }

                    // Stored in a field so SaveAppointmentStatusAsync and the change handler can
                    // read and lock it later.
                    _assignedTechPicker = (EntityPickerViewModel<ServiceTech>)CellBuilder.Build(setting, () => CellProvider.Instance.GetPicker<ServiceTech>(nameof(Appointment.AssignedTechId), obj.AssignedTechId, selectableTechs, true, false, true, LLR.Instance.AssignedTech), 15, null, true, false, 50, true, assignmentEditableOnMobile);
                    // The change handler is attached only when the field is editable, so a
                    // read-only picker raises no tracker prompt.
                    if (assignmentEditableOnMobile)
                    {
                        _assignedTechPicker.ValueChanged += AssignedTechCellOnValueChanged;
                    }
                    cells.Add(_assignedTechPicker);
                }

                #endregion

                // Name
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.AppointmentName));
                // These appointment fields are hidden when MobileIsEldetia is set; Notes,
                // schedule and duration still show.
                if (setting.GetShowOnMobile(true) && !apptSync)
                {
                    cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetString(nameof(Appointment.AppointmentName), obj.AppointmentName, 50), 20, null, true, true, 50, true, appointmentIsEditable));
                }

                // Description
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.Description));
                if (setting.GetShowOnMobile(true) && !apptSync)
                {
                    cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetString(nameof(Appointment.Description), obj.Description), 25, editableWhenCreated && SettingsAbstraction.Instance.IsVista, false, false, 50, true, appointmentIsEditable));
                }

                // Number
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.AppointmentNumber));
                if (setting.GetShowOnMobile(true) && !apptSync)
                {
                    cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(Appointment.AppointmentNumber), obj.AppointmentNumber), 30, null, false, false, 50, true, appointmentIsEditable));
                }

                // Notes
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.Notes));
                if (setting.GetShowOnMobile(true))
                {
                    cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetString(nameof(Appointment.Notes), obj.Notes), 40, null, true, false, 50, true, appointmentIsEditable));
                }

                // Closure Notes
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.ClosureNotes));
                if (setting.GetShowOnMobile(true) && !apptSync)
                {
                    cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetString(nameof(Appointment.ClosureNotes), obj.ClosureNotes), 45, null, true, false, 50, true, appointmentIsEditable));
                }

                // Scheduled Date
                setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.ScheduledDateTime));
                if (setting.GetShowOnMobile(true))
                {
                    cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDateTime(nameof(Appointment.ScheduledDateTime), obj.ScheduledDateTime), 50, null, true, false, 50, true, appointmentIsEditable));
                }

                // Scheduled Duration
                if (obj.ScheduledDuration.HasValue)
                {
                    // Duration is offered only when a value exists, and it is shown as that value
                    // followed by the localized lowercase hours word.
                    setting = visibilitySettings?.FirstOrDefault(x => x.EntityType == nameof(Appointment) && x.FieldName == nameof(Appointment.ScheduledDuration));
                    if (setting.GetShowOnMobile(true))
                    {
                        cells.Add(CellBuilder.Build(setting, () => CellProvider.Instance.GetDisplayString(nameof(Appointment.ScheduledDuration), $"{obj.ScheduledDuration} {LLR.Instance.MobileHoursLowercase}"), 55, null, true, false, 50, true, appointmentIsEditable));
                    }
                }

                // Closes the session opened for this appointment before the caller adds ShipTo or
                // Site cells.
                CellProvider.Instance.ResetPropertySession();
            }

            return cells;
        }

        /// <summary>
        /// Runs when the assigned tech changes. It acts only when the tech tracker is on, the
        /// status picker's value is TechEnRoute, and the newly picked tech is the current tech.
        /// </summary>
        private async void AssignedTechCellOnValueChanged(object sender, EventArgs e)
        {
            // The status is read from _statusPicker, so this relies on the status cells having
            // been built first.
            if (SettingsAbstraction.Instance.TechTrackerEnabled && _statusPicker?.Value?.TechEnRoute == true && _assignedTechPicker.Value?.Id == MobileApp.CurrentApp.CurrentTechId)
            {
                var techConfirm = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Confirm, LLR.Instance.MobileTTChangeAssignedTechBody, LLR.Instance.Yes, LLR.Instance.No);

                if (techConfirm)
                {
                    // Once confirmed, the picker is locked and the tracker starts for the
                    // appointment stored in _appointmentId.
                    _assignedTechPicker.IsEditable = false;
                    await ViewModelCache.Instance.TurnTechTrackerOn(_appointmentId);
                }
                else
                {
                    // On refusal the selection goes back to the first item and the binding is
                    // pushed again, so the shown value and the bound value agree.
                    _assignedTechPicker.SelectedIndex = 0;
                    _assignedTechPicker.TriggerValueBinding();
                }
            }
        }

        #region Save Methods
        /// <summary>
        /// Replaces automatic patching for the status picker. It either writes the new status and
        /// runs the status-change handling, or routes to the wrap-up page, or reverts the picker
        /// when the user declines. Pickers of any other type are ignored.
        /// </summary>
        private async Task SaveAppointmentStatusAsync(IPropertyCellViewModel picker, AppointmentStatus newStatus)
        {
            if (picker is BaseEntityPickerCellViewModel<AppointmentStatus, PickerCellInfo<AppointmentStatus>, EntityPickerValueHandler<AppointmentStatus>> statusPicker)
            {
                // A pending revert consumes the flag and returns before periodic services are
                // stopped, so the finally block does not run for this call.
                if (revertStatusChange)
                {
                    revertStatusChange = false;
                    return;
                }

                // Stop periodic services cause they're gonna be restarted.
                await MobileApp.CurrentApp.StopPeriodicServicesOnStatusChange();

                // Cleared in the finally block, so loading ends even when the save throws.
                picker.IsLoading = true;

                // Read before the value changes, so wrap-up and status-change handling get the
                // previous status.
                var oldStatus = statusPicker.Value;

                bool showWrapUp = true;

                var confirmOrderCompletion = SettingsAbstraction.Instance.MobileConfirmEveryAppointmentCompletion;
                // A status counts as completing when it is Closed or not shown on mobile; only
                // these trigger the incomplete-item check and the confirmation.
                var hideCompletedAppointments = (newStatus?.Closed == true || newStatus?.ShowOnMobile == false);

                // Moving to an en-route status locks the assigned-tech picker when the current
                // tech is assigned and the tracker is on.
                if (_assignedTechPicker != null && _assignedTechPicker.Value?.Id == MobileApp.CurrentApp.CurrentTechId && SettingsAbstraction.Instance.TechTrackerEnabled)
                {
                    if (newStatus?.TechEnRoute == true)
                    {
                        _assignedTechPicker.IsEditable = false;
                    }
                }

                // Copies the picker's tech onto the cached appointment before it is updated and
                // saved below.
                if (_assignedTechPicker != null)
                {
                    ViewModelCache.Instance.CurrentAppointment.AssignedTechId = _assignedTechPicker.Value?.Id;
                }

                try
                {
                    // The completion checks are skipped when
                    // ShouldByPassAppointmentCompletionChecks is set.
                    if (!ViewModelCache.Instance.ShouldByPassAppointmentCompletionChecks
                        && hideCompletedAppointments)
                    {
                        var hasIncompleteItems = false;
                        // Incomplete items are queried only when the order has a single
                        // appointment or every completion must be confirmed. For example, closing
                        // one of two appointments with confirmation off skips the query and saves
                        // directly.
                        if (ViewModelCache.Instance.AppointmentCount == 1 || confirmOrderCompletion)
                        {
                            hasIncompleteItems = await DM.CDB.OrderHasIncompleteItems(ViewModelCache.Instance.CurrentOrder, ViewModelCache.Instance.CurrentAppointment, MobileApp.CurrentApp.CurrentUserId);
                        }

                        // With incomplete items, the wrap-up page is pushed with both statuses and
                        // this method does not write the status; showWrapUp turning false leads to
                        // the revert branch.
                        if (hasIncompleteItems)
                        {
                            showWrapUp = false;
                            await DisplayWrapUp(oldStatus, newStatus);
                        }
                    }

                    // Confirmation text depends on the status: closing asks to complete the
                    // appointment, and a status not shown on mobile asks to hide it. Answering No
                    // reverts.
                    if (showWrapUp && confirmOrderCompletion && hideCompletedAppointments)
                    {
                        showWrapUp = await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning, ((newStatus?.Closed == true) ? LLR.Instance.DoYouWantToCompleteAppointment : LLR.Instance.DoYouWantToHideAppointment), LLR.Instance.Yes, LLR.Instance.No);
                    }

                    // showWrapUp stays true only when this method should write the new status
                    // itself.
                    if (showWrapUp)
                    {
                        await ViewModelCache.Instance.UpdateAppointment(ViewModelCache.Instance.CurrentAppointment.Id);
                        ViewModelCache.Instance.UpdateAppointmentStatusPickerLabel?.Invoke(LLR.Instance.MobileAppointmentSaving);
                        // Sets the picker value directly, because AutoPatch is off and nothing
                        // else stores the selection.
                        statusPicker.PerformSetValueAfterShouldChangeCheck(newStatus);

                        // Writes only the status column with a parameterized update, then hands
                        // the cached appointment and both statuses to the shared status-change
                        // handling.
                        await ((SQLiteAsyncConnection)DM.CDB).ExecuteAsync(@"UPDATE Appointment SET AppointmentStatusId = ? WHERE Id = ?", new object[] { newStatus?.Id, ViewModelCache.Instance.CurrentAppointment.Id });
                        await ViewModelCache.Instance.HandleAppointmentStatusChangeAsync(ViewModelCache.Instance.CurrentAppointment, newStatus, oldStatus);
                    }
                    else
                    {
                        // Set before the picker is reset, so the call this reset may raise is
                        // swallowed by the check at the top.
                        revertStatusChange = true;
                        // Filtered pickers are reset by item, and other pickers by index.
                        if (statusPicker is EntityFilteredPickerViewModel<AppointmentStatus>)
                        {
                            statusPicker.SelectedItem = statusPicker.Value;
                        }
                        else
                        {
                            // Finds the current value's position; for example, a value third in
                            // the list gives index 2. A null item list or a missing value gives
                            // -1.
                            statusPicker.SelectedIndex = (statusPicker.GetItems()?.IndexOf(statusPicker.Value)) ?? -1;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and not rethrown; the finally block still resets the UI
                    // and restarts services.
                    statusPicker?.Logger?.Log(ex.ToString(), nameof(SaveAppointmentStatusAsync));
                }
                finally
                {
                    // Always clears loading, resets the picker label and restarts the periodic
                    // services stopped above.
                    picker.IsLoading = false;
                    ViewModelCache.Instance.UpdateAppointmentStatusPickerLabel?.Invoke(string.Empty); // reset back to default

                    await MobileApp.CurrentApp.StartPeriodicServices(null);
                }
            }
        }

        /// <summary>
        /// Pushes the wrap-up page built from a view model that carries the old and new status.
        /// </summary>
        private Task DisplayWrapUp(AppointmentStatus oldValue, AppointmentStatus newValue)
        {
            return FormsNavigator.Instance.PushPageAsync(ViewFactory.CreatePage<AppointmentWrapUpViewModel>(new AppointmentWrapUpViewModel(oldValue, newValue)), false, false, true);
        }
        #endregion
        #endregion
    }
}
