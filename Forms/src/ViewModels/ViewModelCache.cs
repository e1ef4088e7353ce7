/*
 * Keeps one shared cache of the order, its customer and the appointment that the order screens
 * show, loaded from the local SQLite database, and runs the appointment status-change workflow.
 * Initialize translates the incoming ids, warns and leaves the order page if the appointment was
 * deleted, then loads the order, its segments and the appointment through UpdateOrder and
 * UpdateAppointment. Display properties and commands derive the address, coordinates and scheduled
 * time from that cached state. HandleAppointmentStatusChangeAsync records the status change, may
 * put the technician's other en-route appointments on hold and start or stop punch clocks, and
 * then calls SaveAppointmentStatusAsync to write date fields, upload changes, sync and navigate.
 * Progress text reaches the status picker through the UpdateAppointmentStatusPickerLabel callback,
 * which SetupAppointmentStatusPickerUpdateAction installs.
 */
using Autofac;
using Common;
using Common.Database;
using Common.Extensions;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SQLite;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Sync;
using Xamarin.Essentials;
using Xamarin.Forms;
using ViewModels;
using ViewModels.Infos;
using Plugin.Connectivity;

namespace Forms.ViewModels
{
    public class ViewModelCache : IDisposable
    {
        #region Private Variables

        /// <summary>
        /// Backing field for the lazily created singleton. Dispose sets it back to null, so the
        /// next access to Instance builds a new, empty cache.
        /// </summary>
        private static ViewModelCache _instance;

        /// <summary>
        /// Read from the app-wide setting once, when the instance is constructed.
        /// </summary>
        private bool _headerCollapsed = MobileApp.CurrentApp.OrderHeaderCollapsed;

        /// <summary>
        /// Memoized result of GetAppointmentScheduledDateTime. Empty or whitespace means the value
        /// must be computed again, and UpdateOrder resets it whenever the order changes.
        /// </summary>
        private string _appointmentScheduledDateTime;
        /// <summary>
        /// While this is empty, SiteAddress computes the address from CurrentOrder on each read.
        /// UpdateOrder resets it to empty.
        /// </summary>
        private string _siteAddress;
        /// <summary>
        /// While this is empty, SiteLatLong computes its text from the order's coordinates on each
        /// read.
        /// </summary>
        private string _siteLatLong;

        /// <summary>
        /// The three command fields are filled on first access of their properties and then reused.
        /// Dispose clears the navigation and address commands.
        /// </summary>
        private ICommand _navigationCommand;
        private ICommand _addressCommand;
        private ICommand _sitePhoneNumberCommand;

        /// <summary>
        /// Public slot for a pending task. Dispose and UninitalizeAppointmentPickerFunctionality
        /// both set it to null.
        /// </summary>
        public Task FinalHandleAppointmentStatusChangeAsyncActions;

        /// <summary>
        /// Cached AppointmentStatus whose CodeNumber matches the HoldPunchClockStatus setting.
        /// GetHoldStatus refreshes it. It is null when the setting is blank or when no undeleted
        /// status has that code.
        /// </summary>
        private AppointmentStatus _holdStatus;

        #endregion

        #region Public Properties

        /// <summary>
        /// Created on first access with a plain null check and assignment, without any locking.
        /// </summary>
        public static ViewModelCache Instance => _instance ?? (_instance = new ViewModelCache());

        /// <summary>
        /// The order of steps matters: ids are translated first, the deleted check then uses the
        /// translated appointment id, and the order is loaded before its segments because the
        /// segment query keys on CurrentOrder.Id.
        /// </summary>
        public async Task Initialize(int? orderId, int? appointmentId)
        {
            // orders pushed to mobile device receive local ids from mobile
            // and the ids are sent to RENTADEX
            // those order ids need to be translated back to mobile ids
            // since non pushed orders can have the same ids, translate first

            if (orderId != null)
            {
                // The translated value replaces the parameter, so UpdateOrder below looks the
                // order up by the mobile-side id.
                var translatedOrderId = await DM.CDB.TranslateId("Order", orderId.Value);
                orderId = translatedOrderId;
            }

            if (appointmentId != null)
            {
                var translatedAppointmentId = await DM.CDB.TranslateId("Appointment", appointmentId.Value);
                appointmentId = translatedAppointmentId;
            }

            // The appointment id is bound as a parameter. When it is null, SQLite's "= NULL"
            // comparison matches no row, so Any() is false and no deleted warning is shown.
            var deletedAppointments = (await DM.CDB.QueryAsync<DeletedItem>(
                $"SELECT {nameof(DeletedItem.EntityId)} FROM {nameof(DeletedItem)} WHERE {nameof(DeletedItem.EntityId)} = ? AND {nameof(DeletedItem.EntityType)} = '{nameof(Appointment)}'",
                appointmentId)).Any();

            if (deletedAppointments)
            {
                // The warning and the page pop happen only while an order page is on screen. Both
                // are queued to the main thread without waiting, so the loading below still runs.
                if (FormsNavigator.Instance.CurrentPage?.BindingContext is OrderViewModel)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAppointmentDeletedTitle,
                            LLR.Instance.MobileAppointmentDeletedBody, LLR.Instance.Ok);
                    });

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await FormsNavigator.Instance.PopPageAsync(false);
                    });
                }
            }

            // UpdateOrder also resets the memoized address and scheduled-time strings and records
            // the app-wide current order id.
            await UpdateOrder(orderId);
            if (CurrentOrder != null)
                CurrentOrder.OrderSegment = await DM.CDB.GetAllWhereAsync<OrderSegment>(x => x.OrderId == CurrentOrder.Id);
            // UpdateAppointment runs its own TranslateId on the value it is given before querying.
            await UpdateAppointment(appointmentId);

            // client side error - no appointment or order was fetched from ids provided - misconfigured app

            if (CurrentAppointment == null || CurrentOrder == null)
                if (EntityHelpers.IsDebug)
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // This alert appears only when EntityHelpers.IsDebug is set. Otherwise a
                        // missing order or appointment leaves the cached properties null with no
                        // message.
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.Warning,
                            string.Format(LLR.Instance.MobileUnableToInitializeError, nameof(ViewModelCache)), LLR.Instance.Ok);
                    });
        }

        #region Properties

        #region IDisposable

        /// <summary>
        /// Guards Dispose so that a second call does nothing.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        public void Dispose()
        {
            // The finalizer is suppressed because all cleanup here is done by clearing references.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the same state whatever the value of isDisposing.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (!IsDisposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                CurrentOrder = null;
                CurrentAppointment = null;
                CurrentCustomer = null;
                UpdateAppointmentStatusPickerLabel = null;

                _navigationCommand = null;
                _addressCommand = null;

                FinalHandleAppointmentStatusChangeAsyncActions = null;

                _holdStatus = null;

                // Detaches this object from Instance. Code that still holds the old reference
                // keeps a disposed object with null state, while Instance hands out a new cache.
                _instance = null;
                IsDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Only stored here. Callers set and read it.
        /// </summary>
        public bool IsOrderInfoTapPageDisplayed { get; set; }

        /// <summary>
        /// Will return null if a sync is not runnning during appointment updates
        /// </summary>
        public int? AppointmentIdPerformingSync { get; private set; }

        #region Order

        #region Majorly Needed Properties

        /// <summary>
        /// Returns 0 when no order is loaded. SaveAppointmentStatusAsync compares this value with
        /// the app-wide CurrentOrderId to decide whether to leave the order screen.
        /// </summary>
        public int OrderId
        {
            get { return CurrentOrder?.Id ?? 0; }
        }

        public string OrderNumber
        {
            get { return CurrentOrder?.OrderNumber ?? string.Empty; }
        }

        /// <summary>
        /// Null when no order is loaded or when the order has no selected repair item.
        /// </summary>
        public int? SelectedRepairItemIdForOrder => CurrentOrder?.SelectedRepairItemId;

        #endregion

        #region Minorly Needed Properties

        /// <summary>
        /// Only UpdateOrder (and Dispose, which clears it) replaces this value. Initialize later
        /// fills its OrderSegment collection.
        /// </summary>
        public Order CurrentOrder { get; private set; }

        /// <summary>
        /// Filled from CurrentOrder.Customer after UpdateOrder links the customer when it is
        /// missing.
        /// </summary>
        private Customer CurrentCustomer { get; set; }

        /// <summary>
        /// Computed once per order load and then served from _appointmentScheduledDateTime.
        /// </summary>
        public string AppointmentScheduledDateTime => GetAppointmentScheduledDateTime();

        #endregion

        #endregion

        #region Appointment

        #region Majorly Needed Properties

        /// <summary>
        /// Returns 0 when no appointment is cached. SaveNewDateTimeToDatabase uses this id to
        /// choose the row it updates.
        /// </summary>
        public int AppointmentId => CurrentAppointment?.Id ?? 0;

        public Appointment CurrentAppointment { get; private set; }

        #endregion

        #region Minorly Needed Properties

        /// <summary>
        /// The address is rebuilt from the order fields on each read while the cached field is
        /// empty. It can be null when no order is loaded.
        /// </summary>
        public string SiteAddress
        {
            get
            {
                if (string.IsNullOrEmpty(_siteAddress)) return GetSiteAddress();
                return _siteAddress;
            }
        }

        /// <summary>
        /// For an order at 45.5, -73.6 this returns "45.5,-73.6". When a coordinate is missing or
        /// zero it returns an empty string.
        /// </summary>
        public string SiteLatLong
        {
            get
            {
                if (string.IsNullOrEmpty(_siteLatLong))
                    return TryGetLatLong((lat, lng) => $"{lat},{lng}", string.Empty);

                return _siteLatLong;
            }
        }

        /// <summary>
        /// Prefers the formatted address and falls back to the coordinate text only when the
        /// address is null or empty.
        /// </summary>
        public string SiteLocation => string.IsNullOrEmpty(SiteAddress) ? SiteLatLong : SiteAddress;

        public string ShipToName => CurrentOrder?.ShipToName ?? string.Empty;

        public string CustomerName => CurrentCustomer?.CustomerName ?? string.Empty;

        public string CustomerNumber => CurrentCustomer?.CustomerNumber ?? string.Empty;

        public string SitePhoneNumber => CurrentOrder?.SitePhone ?? string.Empty;

        /// <summary>
        /// Installed by SetupAppointmentStatusPickerUpdateAction. Callers pass progress text to
        /// show a loading state and an empty string to clear it. Every call site uses ?.Invoke, so
        /// calls do nothing while no callback is set.
        /// </summary>
        public Action<string> UpdateAppointmentStatusPickerLabel { get; set;}

        public ICommand NavigationCommand => _navigationCommand ?? (_navigationCommand = new AsyncRelayCommand(ExecuteNavigationCommand));

        /// <summary>
        /// Asks for the order position with a null default, so missing or zero coordinates produce
        /// the missing-location alert instead of a request for position 0,0.
        /// </summary>
        private async Task ExecuteNavigationCommand(CancellationToken token)
        {
            var location = TryGetOrderPosition(false);

            if (location == null)
            {
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileMissingOrderLocationTitle,
                    LLR.Instance.MobileMissingOrderLocation, LLR.Instance.Ok);
                return;
            }

            var request = new NavigatorRequest
            {
                AppName = "SPM 3",
                CallbackUrl = "spmthree://found-location",
                Latitude = location.Latitude,
                Longitude = location.Longitude
            };

            // The failure alert is shown after the catch block has finished. Any exception from
            // the external navigator is first reported to analytics.
            bool exceptionThrown = false;

            try
            {
                await CrossExternalNavigator.Current.OpenNavigator(request);
            }
            catch (Exception e)
            {
                CrossAnalytics.Current.Report(e);
                exceptionThrown = true;
            }

            if (exceptionThrown)
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileFailedToNavigatorTitle,
                    LLR.Instance.MobileFailedToNavigator, LLR.Instance.Ok);
        }

        /// <summary>
        /// async void, so callers continue at once and cannot observe the alert. Exceptions thrown
        /// by DeviceHelper.OpenMap are reported and turned into the failure alert.
        /// </summary>
        private async void OpenMap(string locationInfoToEncode)
        {
            bool exceptionThrown = false;

            try
            {
                DeviceHelper.OpenMap(locationInfoToEncode);
            }
            catch (Exception e)
            {
                CrossAnalytics.Current.Report(e);
                exceptionThrown = true;
            }

            if (exceptionThrown)
                await FormsDialoger.Instance.DisplayAlert(
                    LLR.Instance.MobileFailedToOpenMapUrlTitle, LLR.Instance.MobileFailedToOpenMapUrl,
                    LLR.Instance.Ok);
        }

        public ICommand AddressCommand => _addressCommand ?? (_addressCommand = new AsyncRelayCommand(ExecuteAddressCommand));

        /// <summary>
        /// Picks the map input from what the order has: an alert when there is neither address nor
        /// coordinates, the only one available when there is one, and an action sheet when both
        /// exist.
        /// </summary>
        private async Task ExecuteAddressCommand(CancellationToken token)
        {
            var hasAddress = !string.IsNullOrEmpty(SiteAddress);
            var hasLatLong = !string.IsNullOrEmpty(SiteLatLong);

            if (!hasAddress && !hasLatLong)
                await FormsDialoger.Instance.DisplayAlert(LLR.Instance.CannotOpenMap,
                    LLR.Instance.LocationNotFoundOnOrder,
                    LLR.Instance.Ok);
            else if (hasAddress && !hasLatLong)
                OpenMap(SiteAddress);
            else if (!hasAddress && hasLatLong)
                OpenMap(SiteLatLong);
            else if (hasAddress && hasLatLong)
            {
                // Each option is a localized prefix followed by the value. The chosen string is
                // later mapped back to its value.
                var locationChoice = await FormsDialoger.Instance.DisplayActionSheet(LLR.Instance.LocationChoiceForHeaderMap,
                    LLR.Instance.Cancel, null, LLR.Instance.SiteAddressPrefix + SiteAddress,
                    LLR.Instance.SiteLatLong + SiteLatLong);

                // A null result or Cancel does nothing. Any option whose text contains the site
                // address opens the address, and any other option opens the coordinates.
                if (!string.IsNullOrEmpty(locationChoice) && locationChoice != LLR.Instance.Cancel)
                    OpenMap(locationChoice?.Contains(SiteAddress) == true ? SiteAddress : SiteLatLong);
            }
        }

        public ICommand SitePhoneNumberCommand => _sitePhoneNumberCommand ?? (_sitePhoneNumberCommand = new AsyncRelayCommand(ExecuteSitePhoneNumberCommand));

        /// <summary>
        /// Passes the site phone, or an empty string when no order is loaded, to the dialer helper.
        /// </summary>
        private async Task ExecuteSitePhoneNumberCommand(CancellationToken token)
        {
            await ContactHelper.Instance.OpenDialerAsync(SitePhoneNumber);
        }

        public bool HeaderCollapsed { get; set; }

        /// <summary>
        /// Calls the conversion only when both coordinates are present and non-zero. For example, a
        /// latitude of exactly 0 counts as missing and returns defaultValue.
        /// </summary>
        public TResult TryGetLatLong<TResult>(Func<double, double, TResult> conversionFunction, TResult defaultValue = default(TResult))
        {
            // The local copy means the checks and the conversion all read the same order object
            // even if CurrentOrder is replaced meanwhile.
            var curOrder = CurrentOrder;
            if (curOrder?.Latitude != null && curOrder.Longitude != null && curOrder.Latitude != 0 && curOrder.Longitude != 0)
                return conversionFunction(curOrder.Latitude.Value, curOrder.Longitude.Value);

            return defaultValue;
        }

        /// <summary>
        /// With shouldReturnEmptyPosition true, a missing position comes back as a
        /// default-constructed Location. With false it comes back as null, which the navigation
        /// command checks for.
        /// </summary>
        public Location TryGetOrderPosition(bool shouldReturnEmptyPosition)
        {
            Func<double, double, Location> conversionFunc = (double lat, double lng) =>
                new Location(lat, lng);
            return TryGetLatLong(conversionFunc, shouldReturnEmptyPosition ? new Location() : null);
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Private Methods

        #region Get Values From Cached Entity

        private string GetSiteAddress()
        {
            // The whole expression is null when no order is loaded. Otherwise FormatAddress
            // combines the first address line with the city, region and postal code.
            return CurrentOrder?.SiteAddress1.FormatAddress(CurrentOrder?.SiteCity, CurrentOrder?.SiteRegion, CurrentOrder?.SitePostalCode);
        }

        private string GetAppointmentScheduledDateTime()
        {
            // Whitespace counts as not cached. An empty result stored for a missing appointment is
            // therefore computed again on the next read.
            if (!string.IsNullOrWhiteSpace(_appointmentScheduledDateTime)) return _appointmentScheduledDateTime;

            if (CurrentAppointment == null)
            {
                _appointmentScheduledDateTime = string.Empty;
                return _appointmentScheduledDateTime;
            }

            if (CurrentAppointment.ScheduledDateTime == null)
            {
                // A present appointment with no scheduled time caches the localized "unscheduled"
                // label.
                _appointmentScheduledDateTime = LLR.Instance.Unscheduled;
                return _appointmentScheduledDateTime;
            }

            // SpecifyKind makes the stored value count as UTC whatever Kind it came back with, so
            // ToLocalTime always shifts it. For example, 14:00 stored, on a device at UTC-5, shows
            // 09:00 on the same day.
            _appointmentScheduledDateTime = DateTime.SpecifyKind(CurrentAppointment.ScheduledDateTime.Value, DateTimeKind.Utc).ToLocalTime().GetFullDateString();
            return _appointmentScheduledDateTime;
        }

        #endregion

        #region Update Values From Cached Entity

        /// <summary>
        /// A null id clears CurrentOrder and CurrentCustomer but leaves the app-wide CurrentOrderId
        /// unchanged. The id is an int, so interpolating it into the query needs no quoting.
        /// </summary>
        public async Task UpdateOrder(int? newOrderId)
        {
            // reset raw cached values
            _siteAddress = string.Empty;
            _appointmentScheduledDateTime = string.Empty;

            CurrentOrder = newOrderId == null ? null : await DM.CDB.FindWithQueryAsync<Order>($"SELECT * FROM '{nameof(Order)}' WHERE {nameof(Order.Id)} = {newOrderId.Value}");

            // The customer is linked only when the loaded order does not already carry one.
            // CurrentCustomer then takes whatever the link produced.
            if (CurrentOrder != null && CurrentOrder.Customer == null)
                await ObjectLinkHelper.LinkCustomerToOrderAsync(CurrentOrder);

            CurrentCustomer = CurrentOrder?.Customer;

            // update order cache holder
            if (CurrentOrder != null) MobileApp.CurrentApp.CurrentOrderId = CurrentOrder.Id;
        }

        /// <summary>
        /// Only a found appointment updates the app-wide CurrentAppointmentId. A null id clears
        /// CurrentAppointment but keeps the app-wide id.
        /// </summary>
        public async Task UpdateAppointment(int? newAppointmentId)
        {
            if (newAppointmentId != null)
            {
                var translatedAppointmentId = await DM.CDB.TranslateId("Appointment", newAppointmentId.Value);
                CurrentAppointment = await DM.CDB.FindWithQueryAsync<Appointment>($"SELECT * FROM '{nameof(Appointment)}' WHERE {nameof(Appointment.Id)} = {translatedAppointmentId}");
            }
            else
            {
                CurrentAppointment = null;
            }

            // update appointment cache holder
            if (CurrentAppointment != null) MobileApp.CurrentApp.CurrentAppointmentId = CurrentAppointment.Id;
        }

        /// <summary>
        /// Replaces the cached appointment directly, with no id translation, no database read and
        /// no update of the app-wide id.
        /// </summary>
        public void UpdateAppointment(Appointment newAppointment)
        {
            CurrentAppointment = newAppointment;
        }

        #endregion

        #region Display New Order

        /// <summary>
        /// Pushes the order page for the given id, or for the cached OrderId when none is given.
        /// Initialize reloads the currently cached order and appointment in the background.
        /// </summary>
        public Task OpenOrderInfoPage(int? orderId = null)
        {
            // no wait, we do not care if we can get order unless we will display an error when something was not found
            Initialize(CurrentOrder?.Id, CurrentAppointment?.Id);

            return FormsNavigator.Instance.PushAsync(
                ViewFactory.CreatePage<OrderViewModel>(
                    new OrderViewModel(orderId ?? OrderId)));
        }

        #endregion

        #endregion

        #region Appointment Completion Process

        /// <summary>
        /// Runs these steps in order: refresh the hold status, record the status LocalChange, apply
        /// tech-tracker holds, toggle punch clocks, and save. UpdateAppointmentToHoldStatus calls
        /// back into this method for each appointment it puts on hold, so one change can cascade
        /// through the same steps for other appointments.
        /// </summary>
        public async Task HandleAppointmentStatusChangeAsync(
            Appointment currentAppointment,
            AppointmentStatus newStatus,
            AppointmentStatus oldStatus)
        {
            await GetHoldStatus();

            // Adding verification to see if it is a valid appointment in the first place
            if (currentAppointment.Id > 0)
            {
                // The old and new status ids are stored as strings. A null status gives a null
                // value.
                var localchange = new LocalChange(currentAppointment.Id, nameof(Appointment), nameof(Appointment.AppointmentStatusId), oldStatus?.Id.ToString(), newStatus?.Id.ToString());

                // When offline, ShouldBypassIntegrationEvents is forced to false. When online, the
                // constructor's value stands.
                if (!CrossConnectivity.Current.IsConnected)
                    localchange.ShouldBypassIntegrationEvents = false;

                await DM.CDB.SaveLocalChangeAsync(localchange);
            }

            if (Common.Helpers.SettingsAbstraction.Instance.TechTrackerEnabled && newStatus?.TechEnRoute == true &&
                currentAppointment.AssignedTechId == MobileApp.CurrentApp.CurrentTechId &&
                currentAppointment.OrderId != null)
            {
                // This runs only for the current technician's en-route appointment linked to an
                // order. It checks location permissions and then moves the technician's other
                // en-route appointments to the hold status.
                await MobileApp.CurrentApp.CheckLocationPermissions();
                await SetEnRouteAppointmentsToOnHold(currentAppointment.Id);
            }

            // Toggles punch clock timer
            if (Common.Helpers.SettingsAbstraction.Instance.StartStopPunchClockOnStatusChange && !ShouldByPassAppointmentCompletionChecks)
                await StartStopPunchClockAsync(currentAppointment, newStatus);

            // The save runs last, so the date fields and sync see the state after the holds and
            // punch-clock changes.
            await SaveAppointmentStatusAsync(currentAppointment, newStatus);
        }

        /// <summary>
        /// The branches are exclusive. The hold status or a configured stop status ends this
        /// appointment's running clock. A start status creates a new clock and then resolves every
        /// other running clock. Any other status changes nothing here.
        /// </summary>
        private async Task StartStopPunchClockAsync(Appointment currentAppointment, AppointmentStatus newStatus)
        {
            if (Common.Helpers.SettingsAbstraction.Instance.HoldPunchClockStatus == newStatus.CodeNumber ||
                Common.Helpers.SettingsAbstraction.Instance.StopPunchClockStatuses.Contains(newStatus.CodeNumber))
            {
                UpdateAppointmentStatusPickerLabel?.Invoke(LLR.Instance.MobileAppointmentStopPunchClock);

                // If no running clock belongs to this appointment, the method returns before
                // setting StoppedByStatusId or ending anything.
                var localPunchClock = await DM.CDB.FindAsync<PunchClock>(x => x.TimerRunning && x.AppointmentId == currentAppointment.Id);

                if (localPunchClock == null) return;

                localPunchClock.StoppedByStatusId = newStatus.Id;
                await PunchClockViewModel.EndPunchClock(localPunchClock, false);
            }
            else if (Common.Helpers.SettingsAbstraction.Instance.StartPunchClockStatuses.Contains(newStatus.CodeNumber))
            {
                UpdateAppointmentStatusPickerLabel?.Invoke(LLR.Instance.MobileAppointmentStartPunchClock);

                var punchClocks = await DM.CDB.QueryAsync<PunchClock>(
                    "SELECT * FROM PunchClock WHERE TimerRunning = 1 AND IsDeleted = 0 AND TimerStopped = 0");

                // The new clock's start time comes from the first running clock's EndedTime. It is
                // null when no clock is running.
                var stoppedTime = punchClocks?.FirstOrDefault()?.EndedTime;

                // Falls back to the cached order id when the appointment has no OrderId.
                await EntityCreator.AddPunchClockForAppointmentStatus(currentAppointment.OrderId ?? Instance.OrderId, currentAppointment.Id, stoppedTime, newStatus);

                if (punchClocks.Any())
                {
                    foreach (var punchClock in punchClocks.Where(x => x.AppointmentId != null))
                    {
                        // Records which status stopped the clock: the cached hold status when one
                        // exists, otherwise the status that started the new clock.
                        punchClock.StoppedByStatusId = _holdStatus?.Id ?? newStatus.Id;
                        
                        var appointment = await DM.CDB.GetByIdAsync<Appointment>(punchClock.AppointmentId.Value);
                        
                        // With a hold status configured, a clock that belongs to a different
                        // appointment is stopped by moving that appointment to hold. A clock for
                        // the current appointment, or any clock when no hold status is set, is
                        // ended directly.
                        if (!string.IsNullOrWhiteSpace(Common.Helpers.SettingsAbstraction.Instance.HoldPunchClockStatus)
                            && appointment?.Id != currentAppointment.Id)
                        {
                            await UpdateAppointmentToHoldStatus(appointment);
                        }
                        else
                        {
                            await PunchClockViewModel.EndPunchClock(punchClock, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a query only when needed. For example, with the setting "H" and a cached status
        /// coded "H" nothing happens. When the setting changes, the status is looked up again and
        /// may become null if no undeleted status has that code.
        /// </summary>
        private async Task GetHoldStatus()
        {
            var holdStatus = Common.Helpers.SettingsAbstraction.Instance.HoldPunchClockStatus;

            if (_holdStatus != null && string.IsNullOrWhiteSpace(holdStatus))
                _holdStatus = null;

            if (!string.IsNullOrWhiteSpace(holdStatus) && _holdStatus?.CodeNumber != holdStatus)
            {
                var newHoldStatus = await DM.CDB.FindAsync<AppointmentStatus>(x => x.CodeNumber == holdStatus && x.IsDeleted == false);

                _holdStatus = newHoldStatus;
            }
        }

        /// <summary>
        /// Does nothing without an appointment or a cached hold status. Otherwise it updates both
        /// the in-memory entity and the database row, then runs the full status-change handling
        /// with the hold status.
        /// </summary>
        private async Task UpdateAppointmentToHoldStatus(Appointment appointment)
        {
            if (appointment == null || _holdStatus == null) return;

            // Read before the next line overwrites AppointmentStatusId, so the recursive handler
            // receives the real previous status.
            var oldStatus = await DM.CDB.GetByIdAsync<AppointmentStatus>(appointment.AppointmentStatusId);
            appointment.AppointmentStatusId = _holdStatus.Id;

            await DM.CDB.ExecuteAsync($"UPDATE Appointment SET AppointmentStatusId = ? WHERE Id = ?", 
                _holdStatus.Id,
                appointment.Id);
            await HandleAppointmentStatusChangeAsync(appointment, _holdStatus, oldStatus);
        }

        /// <summary>
        /// Stops early when no hold status is configured or found. Otherwise it holds every other
        /// visible en-route appointment of the current technician that is linked to an order and
        /// not deleted, then updates the picker label.
        /// </summary>
        private async Task SetEnRouteAppointmentsToOnHold(int currentAppointmentId)
        {
            var appSettings = DependencyManager.GetService<IAppSettings>();

            await GetHoldStatus();

            if (_holdStatus == null) return;

            // The current appointment's id is translated so that the exclusion in the query
            // compares like ids.
            currentAppointmentId = await DM.CDB.TranslateId("Appointment", currentAppointmentId);

            var enRouteAppointments = await DM.CDB.QueryAsync<Appointment>(
                "SELECT a.* FROM Appointment AS a INNER JOIN AppointmentStatus AS s ON a.AppointmentStatusId = s.Id WHERE s.TechEnRoute = 1 AND s.ShowOnMobile = 1 AND NOT a.OrderId IS NULL " +
                $"AND a.{nameof(Appointment.AssignedTechId)} = ? AND NOT a.{nameof(Appointment.Id)} = ? " +
                "AND s.IsDeleted = 0 AND a.IsDeleted = 0",
                MobileApp.CurrentApp.CurrentTechId,
                currentAppointmentId);

            foreach (var appointment in enRouteAppointments)
            {
                await UpdateAppointmentToHoldStatus(appointment);
            }

            // UseNewSync selects which sync engine to ask whether a sync is running.
            bool syncRunning = appSettings.UseNewSync ? SyncDataController.Instance.SyncRunning : MainSync.Instance.SyncRunning;

            if (!syncRunning)
            {
                // With no sync running, the empty text clears the picker's loading state.
                UpdateAppointmentStatusPickerLabel?.Invoke(string.Empty);
            }
            else if (CurrentStatusChangeText != LLR.Instance.MobileAppointmentSyncing)
            {
                // Shows the syncing text only when it is not already displayed, so repeated hold
                // passes do not reset the same label.
                UpdateAppointmentStatusPickerLabel?.Invoke(LLR.Instance.MobileAppointmentSyncing);
            }
        }

        /// <summary>
        /// The hold pass is not awaited, so it can still be running while location services are
        /// stopped and restarted for the current technician.
        /// </summary>
        public async Task TurnTechTrackerOn(int currentAppointmentId)
        {
            Instance.SetEnRouteAppointmentsToOnHold(currentAppointmentId);
            await LocationHelper.Instance.Stop(); // stops tech updating while offline
            await LocationHelper.Instance.StartLocationServices(MobileApp.CurrentApp.CurrentTechId, null); // start online updates
        }

        /// <summary>
        /// Builds the date-field changes, saves them, and collects concurrent tasks: the location
        /// log, the upload and an optional sync. For a closed or hidden status it leaves the order
        /// screen, and when offline it shows an alert. It then waits for all tasks. Any exception
        /// is only written to debug output.
        /// </summary>
        public static async Task SaveAppointmentStatusAsync(Appointment appointment, AppointmentStatus status)
        {
            // The date changes, uploads and location log are the given appointment's: another
            // appointment put on hold goes up with its own changes.
            var appointmentId = appointment.Id;

            try
            {
                var appSettings = DependencyManager.GetService<IAppSettings>();
                int? techId = MobileApp.CurrentApp?.CurrentTechId;
                // Wrapped in a delegate and invoked once, when the task list is built.
                Func<Task> insertLocation = () => LocationHelper.Instance.LogAppointmentStatusChanged(appointmentId, status.Id, techId);
                // Computing these changes also writes each new date to the database and to
                // CurrentAppointment as a side effect.
                var saveAppointmentActions = GetStatusDateUpdates(appointment, status, appointmentId);

                if (appointmentId > 0)
                {
                    // Changes are marked ready to send and persisted only for positive ids.
                    await SaveAppointmentDateChangesToDB(saveAppointmentActions, isReadyToSend: true);
                }

                var tasks = new List<Task>();
                tasks.Add(insertLocation());

                // Read once, so the upload, the sync and the offline alert all act on the same
                // connectivity answer.
                var canSendApiRequests = ConnectivityHelper.Instance.CanSendAPIRequests;
                if (canSendApiRequests)
                {
                    if (appointmentId > 0)
                    {
                        // Fetches every stored LocalChange for this appointment, including the
                        // status change that HandleAppointmentStatusChangeAsync saved, so it is
                        // uploaded together with the new date changes.
                        var unprocessedLocalChanges = await DM.CDB.QueryAsync<LocalChange>(
                            $"SELECT * FROM {nameof(LocalChange)} " +
                            $"WHERE {nameof(LocalChange.EntityType)} = '{nameof(Appointment)}' AND {nameof(LocalChange.EntityId)} = ?",
                            appointmentId);

                        if (appSettings.UseNewSync)
                            tasks.Add(SyncDataController.Instance.UploadChanges(saveAppointmentActions.Union(unprocessedLocalChanges)));
                        else
                            tasks.Add(MainSync.Instance.UploadChanges(saveAppointmentActions.Union(unprocessedLocalChanges)));
                    }

                    // When a sync is required, it either shows the modal sync page or, if that
                    // setting is off, sets the picker label and runs a background sync with the
                    // engine chosen by UseNewSync.
                    if (ShouldSync(status))
                    {
                        if (Common.Helpers.SettingsAbstraction.Instance.DisplaySyncPageOnStatusChangeSync)
                            tasks.Add(MobileApp.CurrentApp.MainPage.Navigation.PushModalAsync(
                                ViewFactory.CreatePage<SyncingViewModel>(new SyncingViewModel(null)), false));
                        else
                        {
                            Instance.UpdateAppointmentStatusPickerLabel?.Invoke(LLR.Instance.MobileAppointmentSyncing);
                            if (appSettings.UseNewSync)
                                tasks.Add(SyncDataController.Instance.RunTransactionalDataSync(MobileApp.CurrentApp.CurrentTechId, true));
                            else
                                tasks.Add(MainSync.Instance.Run(CancellationToken.None));
                        }
                    }
                }

                if (status.Closed.GetValueOrDefault() || !status.ShowOnMobile.GetValueOrDefault())
                {
                    // Navigation applies only to the appointment on screen. When the app tracks an
                    // order id, it is compared with the cached OrderId, so 42 against 42 matches.
                    // When the app-wide order id is 0, the app's appointment id must equal this
                    // one.
                    if ((MobileApp.CurrentApp.CurrentOrderId != 0 && MobileApp.CurrentApp.CurrentOrderId == Instance.OrderId)
                        || (MobileApp.CurrentApp.CurrentOrderId == 0 && MobileApp.CurrentApp.CurrentAppointmentId == appointmentId))
                    {
                        // Lets other code tell which appointment the pending sync belongs to. It
                        // is set back to null once all tasks finish.
                        Instance.AppointmentIdPerformingSync = appointmentId;

                        // Fixes issue with appointments not appearing if we just finished one and an associated one doesn't appear
                        if (appointment.OrderId != null)
                            await DM.CDB.InsertAsync(new AppointmentNotificationQueue(appointment.Id, appointment.OrderId.Value));

                        // The reload runs only if popping to the root page completed successfully.
                        // Because the continuation is an async lambda, awaiting it waits until the
                        // reload starts, not until it finishes.
                        await FormsNavigator.Instance.PopToRootAsync().ContinueWith(async t =>
                        {
                            if (FormsNavigator.Instance.CurrentPage?.BindingContext is IAsyncPageViewModel vm)
                                await vm.Reload(false);
                        }, TaskContinuationOptions.OnlyOnRanToCompletion);
                    }
                }

                if (!canSendApiRequests)
                {
                    // Offline alerts in priority order: the maintenance notice during downtime,
                    // then the tech-tracker message for the technician's own en-route order
                    // appointment, and otherwise the generic no-internet message.
                    if (ConnectivityHelper.Instance.IsDuringDownTime())
                        await FormsDialoger.Instance.DisplayMaintenanceAlert();
                    else if (Common.Helpers.SettingsAbstraction.Instance.TechTrackerEnabled && status?.TechEnRoute == true &&
                        appointment.AssignedTechId == MobileApp.CurrentApp.CurrentTechId &&
                        appointment.OrderId != null)
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert,
                            LLR.Instance.MobileTechTrackerOfflineMessageBody, LLR.Instance.Ok);
                    else
                        await FormsDialoger.Instance.DisplayAlert(LLR.Instance.MobileAlert, LLR.Instance.MobileNoInternet, LLR.Instance.Ok);
                }

                // ConfigureAwait(false) means the code after this line may run off the UI thread.
                // Only field resets follow.
                await System.Threading.Tasks.Task.WhenAll(tasks).ConfigureAwait(false);

                Instance.AppointmentIdPerformingSync = null;
                appSettings = null;
                insertLocation = null;
                saveAppointmentActions = null;
                tasks = null;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Sets the flag on each change and saves the changes one at a time, in order.
        /// </summary>
        private static async Task SaveAppointmentDateChangesToDB(IEnumerable<LocalChange> lcs, bool isReadyToSend)
        {
            foreach (var lc in lcs)
            {
                lc.IsReadyToSend = isReadyToSend;
                await DM.CDB.SaveLocalChangeAsync(lc);
            }
        }

        /// <summary>
        /// The interval setting decides the work-completed rule. Below -1 the SyncDuration setting
        /// is used, 0 maps to 8, and any other value maps to 0. For example, with a setting of 0
        /// and a WorkCompleted status the result is true. With a setting of 5 only the configured
        /// status list decides.
        /// </summary>
        private static bool ShouldSync(AppointmentStatus status)
        {
            var timeStatus = Common.Helpers.SettingsAbstraction.Instance.MobileSyncIntervalConfiguration;

            var syncDuration = timeStatus < -1 ?
                DependencyManager.GetSetting(x => x.SyncDuration) :
                timeStatus == 0 ?
                    8 :
                    0;

            if (status.WorkCompleted.GetValueOrDefault() && syncDuration == 8) return true;

            var statusesRequiringSync = Common.Helpers.SettingsAbstraction.Instance.MobileStatusesTriggeringSync;
            // The configured list can name a status by its id or by its code number.
            return statusesRequiringSync.Contains(status.Id.ToString()) ||
                   statusesRequiringSync.Contains(status.CodeNumber);
        }

        private static void DismissSyncModal()
        {
            // Skips the pop on Android while the app is sleeping. Otherwise it pops the top modal
            // without animation and does not await it.
            if (Device.RuntimePlatform != "Android" || !MobileApp.CurrentApp.AppSleeping)
            {
                MobileApp.CurrentApp.MainPage.Navigation.PopModalAsync(false);
            }
        }

        /// <summary>
        /// Each date field is written only when the new status sets its flag. Acknowledged,
        /// arrived, work started, en route and dispatched keep the earliest time. Work completed
        /// and closed keep the latest. Null results from LCHelper are filtered out at the end.
        /// </summary>
        private static IEnumerable<LocalChange> GetStatusDateUpdates(Appointment appointment, AppointmentStatus status, int entityId)
        {
            var localChanges = new List<LocalChange>();

            if (appointment == null || status == null) return localChanges;

            // One timestamp is shared by every field, so all dates set by one status change are
            // identical.
            var dtnow = DateTime.UtcNow;

            // The in-memory updates target Instance.CurrentAppointment, not the appointment
            // parameter.
            localChanges.Add(LCHelper<Appointment>(
                (adt, dt) => status.Acknowledged == true && CanSaveDateSmallerDates(adt, dt),
                appointment, nameof(appointment.AcknowledgedDateTime), appointment.AcknowledgedDateTime, dtnow,
                () => Instance.CurrentAppointment.AcknowledgedDateTime = dtnow, entityId));

            localChanges.Add(LCHelper<Appointment>(
                (aosdt, dt) => status.Arrived == true && CanSaveDateSmallerDates(aosdt, dt),
                appointment, nameof(appointment.ArrivedOnSiteDateTime), appointment.ArrivedOnSiteDateTime, dtnow,
                () => Instance.CurrentAppointment.ArrivedOnSiteDateTime = dtnow, entityId));

            localChanges.Add(LCHelper<Appointment>(
                (wsdt, dt) => status.WorkStarted == true && CanSaveDateSmallerDates(wsdt, dt),
                appointment, nameof(appointment.WorkStartedDateTime), appointment.WorkStartedDateTime, dtnow,
                () => Instance.CurrentAppointment.WorkStartedDateTime = dtnow, entityId));

            localChanges.Add(LCHelper<Appointment>(
                (terdt, dt) => status.TechEnRoute == true && CanSaveDateSmallerDates(terdt, dt),
                appointment, nameof(appointment.EnRouteDateTime), appointment.EnRouteDateTime, dtnow,
                () => Instance.CurrentAppointment.EnRouteDateTime = dtnow, entityId));

            localChanges.Add(LCHelper<Appointment>(
                (dpdt, dt) => status.Dispatched == true && CanSaveDateSmallerDates(dpdt, dt),
                appointment, nameof(appointment.DispatchedDateTime), appointment.DispatchedDateTime, dtnow,
                () => Instance.CurrentAppointment.DispatchedDateTime = dtnow, entityId));

            if (status.Dispatched == true)
            {
                // The dispatching user is recorded only once, while the field is empty, and only
                // when a positive current user id exists. No database write is made here, only the
                // LocalChange and the in-memory value.
                if (appointment.DispatchedUserId == null)
                {
                    if (MobileApp.CurrentApp.CurrentUserId > 0)
                    {
                        localChanges.Add(new LocalChange()
                        {
                            EntityId = appointment.Id,
                            EntityType = nameof(Appointment),
                            EntityField = nameof(appointment.DispatchedUserId),
                            ValueType = EntityHelpers.GetValueType(nameof(Appointment),
                                nameof(appointment.DispatchedUserId)),
                            OldValue = null,
                            NewValue = MobileApp.CurrentApp.CurrentUserId.ToString(),
                        });

                        Instance.CurrentAppointment.DispatchedUserId = MobileApp.CurrentApp.CurrentUserId;
                    }
                }
            }

            localChanges.Add(LCHelper<Appointment>(
                (wcdt, dt) => status.WorkCompleted == true && CanSaveDateLargerDates(wcdt, dt),
                appointment, nameof(appointment.WorkCompletedDateTime), appointment.WorkCompletedDateTime, dtnow,
                () => Instance.CurrentAppointment.WorkCompletedDateTime = dtnow, entityId));

            localChanges.Add(LCHelper<Appointment>(
                (cdt, dt) => status.Closed == true && CanSaveDateLargerDates(cdt, dt),
                appointment, nameof(appointment.ClosedDateTime), appointment.ClosedDateTime, dtnow,
                () => Instance.CurrentAppointment.ClosedDateTime = dtnow, entityId));

            return localChanges.SelectNonNull(x => x);
        }

        /// <summary>
        /// True when no date is stored or the new time is earlier. For example, stored 10:00 with
        /// new 09:30 gives true, while new 11:00 gives false, so the first time is kept.
        /// </summary>
        private static bool CanSaveDateSmallerDates(DateTime? appointmentDateTime, DateTime newDateTime)
        {
            return appointmentDateTime != null && newDateTime < appointmentDateTime || appointmentDateTime == null;
        }

        /// <summary>
        /// True when no date is stored or the new time is later, so repeated completions move the
        /// date forward.
        /// </summary>
        private static bool CanSaveDateLargerDates(DateTime? appointmentDateTime, DateTime newDateTime)
        {
            return appointmentDateTime != null && appointmentDateTime < newDateTime || appointmentDateTime == null;
        }

        /// <summary>
        /// When shouldSave allows the change, this formats the old value, looks up the field's
        /// value type, passes the new time to SaveNewDateTimeToDatabase through AsyncHelper,
        /// updates memory, and returns the LocalChange. Any exception along the way returns null,
        /// which the caller filters out.
        /// </summary>
        private static LocalChange LCHelper<T>(Func<DateTime?, DateTime, bool> shouldSave, T entity,
            string entityField, DateTime? oldDateTime, DateTime newDateTime, Action UpdateDateInMemory, int entityId) where T : ISPXModel
        {
            try
            {
                if (!shouldSave(oldDateTime, newDateTime)) return null;

                var oldValue = oldDateTime != null ? oldDateTime.Value.GetRENTADEXUpdateFormatString() : null;
                var entityType = typeof(T).Name;
                var valueType = EntityHelpers.GetValueType(entityType,
                    entityField);

                AsyncHelper.RunAsyncMultiParameter<string, DateTime>(SaveNewDateTimeToDatabase, entityField, newDateTime);

                UpdateDateInMemory?.Invoke();

                return new LocalChange()
                {
                    EntityId = entityId,
                    // entity type
                    EntityType = entityType,
                    // field changed
                    EntityField = entityField,
                    // valuetype
                    ValueType = valueType,
                    // oldvalue
                    OldValue = oldValue,
                    // newvalue
                    NewValue = newDateTime.GetRENTADEXUpdateFormatString(),
                };
            }
            catch (Exception)
            {
                // Since this is used in an accessor, ok in case this doesn't work
                return null;
            }
        }

        private static async Task SaveNewDateTimeToDatabase(string entityField, DateTime newValue)
        {
            // The field name is interpolated as the column name, while the value and the id are
            // bound as parameters.
            string cmd = $"UPDATE '{nameof(Appointment)}' SET {entityField} = ? WHERE {nameof(Appointment.Id)} = ?";

            // The row is chosen by the cached Instance.AppointmentId, not by the entityId that
            // LCHelper receives.
            await DM.CDB.ExecuteAsync(cmd, newValue, Instance.AppointmentId);
        }

        #region Appointment Status Changes

        public int AppointmentCount { get; private set; }

        public bool ShouldByPassAppointmentCompletionChecks { get; private set; }

        public string CurrentStatusChangeText { get; private set; }

        /// <summary>
        /// Stores the count and the bypass flag that HandleAppointmentStatusChangeAsync reads
        /// before toggling punch clocks, then wires the picker's label callback.
        /// </summary>
        public void SetupAppointmentStatus(IPickerCellViewModel appointmentStatus, int appointmentCount,
            bool shouldByPassAppointmentCompletionChecks)
        {
            AppointmentCount = appointmentCount;
            ShouldByPassAppointmentCompletionChecks = shouldByPassAppointmentCompletionChecks;

            SetupAppointmentStatusPickerUpdateAction(appointmentStatus);
        }

        /// <summary>
        /// The callback keeps the picker and records the latest text in CurrentStatusChangeText.
        /// Non-empty text sets IsLoading, and an empty string clears it. Pickers that are also
        /// loadable view models show the text as StatusText.
        /// </summary>
        public void SetupAppointmentStatusPickerUpdateAction(IPickerCellViewModel appointmentStatus)
        {
            // Assigned on Instance rather than on this object, so the callback always lands on the
            // current singleton.
            Instance.UpdateAppointmentStatusPickerLabel = newStatusText =>
            {
                CurrentStatusChangeText = newStatusText;
                appointmentStatus.IsLoading = !string.IsNullOrEmpty(newStatusText);
                if (appointmentStatus is ILoadableViewModel s)
                    s.StatusText = newStatusText;
            };
        }

        /// <summary>
        /// Detaches the picker: it removes the selection-change hook on the filtered status picker
        /// and clears the shared task slot and label callback, so later status work no longer
        /// updates this picker.
        /// </summary>
        public void UninitalizeAppointmentPickerFunctionality(IPickerCellViewModel picker)
        {
            if (picker is EntityFilteredPickerViewModel<AppointmentStatus> fp)
                fp.ShouldSelectedItemChange = null;
            Instance.FinalHandleAppointmentStatusChangeAsyncActions = null;
            Instance.UpdateAppointmentStatusPickerLabel = null;
        }

        #endregion

        #endregion
    }
}
