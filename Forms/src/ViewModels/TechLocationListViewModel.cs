/*
 * Builds the technician's map from the local database in LoadData. It reads MapSettings (defaults
 * when none are stored), picks the map type, filters the technician's appointments by the
 * visibility settings and pins those whose order has coordinates. It then adds pins for logged
 * location events whose layer is visible, draws the location trace and centres on the first pin.
 * Appointment pins are also kept apart, in scheduled order, for NavigateToNextAppointment, which
 * cycles through them. MapSettingsCommand pushes a MapSettingsListViewModel page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using Common;
using Common.Attributes;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;

using Forms.Controls;
using Forms.Views;

using ViewModels;
using ViewModels.Infos;

using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Forms.ViewModels
{
    /// <summary>
    /// The technician's map: pins for the appointments the map settings show (today's,
    /// tomorrow's, earlier days' unfinished, unscheduled), pins for the events logged on the device
    /// whose layers they show (status changes, punch clocks started and stopped, completed
    /// inspections, signatures) and the technician's location trace over the set number of hours,
    /// the settings' map type. Next appointment moves to the next appointment pin by scheduled time.
    /// </summary>
    [ViewType(typeof(TechLocationListPage))]
    public class TechLocationListViewModel : ListViewModel<ICellViewModel>
    {
        /// <summary>
        /// Region span in degrees of latitude and longitude, used both for the initial centre and
        /// for next-appointment moves.
        /// </summary>
        private const double RegionDegrees = 0.1;

        private readonly int _techId;
        private MapSpan _mapRegion;
        private CustomPin _selectedPin;
        private ObservableCollection<CustomPin> _mapPins = new ObservableCollection<CustomPin>();
        /// <summary>
        /// Holds only appointment pins, in scheduled order, so cycling skips event pins.
        /// </summary>
        private List<CustomPin> _appointmentPins = new List<CustomPin>();
        private ObservableCollection<CustomPolyline> _locationHistory = new ObservableCollection<CustomPolyline>();
        private MapType _currentMapType;
        private ICommand _navigateToNextApptCommand;
        private ICommand _mapSettingsCommand;

        public TechLocationListViewModel(int techId)
            : base(DependencyManager.GetInfo<CollectionPageInfo<ICellViewModel>>(x => x.CreateCollectionPage<ICellViewModel>()))
        {
            _techId = techId;
            LocalizationKey = LLR.Instance.MyMap;
            SearchEnabled = false;
            RefreshEnabled = false;
        }

        public MapSpan MapRegion
        {
            get => _mapRegion;
            set => SetProperty(ref _mapRegion, value);
        }

        public CustomPin SelectedPin
        {
            get => _selectedPin;
            set => SetProperty(ref _selectedPin, value);
        }

        public ObservableCollection<CustomPin> MapPins
        {
            get => _mapPins;
            set => SetProperty(ref _mapPins, value);
        }

        public ObservableCollection<CustomPolyline> LocationHistory
        {
            get => _locationHistory;
            set => SetProperty(ref _locationHistory, value);
        }

        public bool ShowCurrentTech => true;

        public MapType CurrentMapType
        {
            get => _currentMapType;
            set => SetProperty(ref _currentMapType, value);
        }

        public ICommand NavigateToNextApptCommand => _navigateToNextApptCommand ?? (_navigateToNextApptCommand = new Command(NavigateToNextAppointment));

        public ICommand MapSettingsCommand => _mapSettingsCommand ?? (_mapSettingsCommand = new AsyncRelayCommand(token =>
            FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(new MapSettingsListViewModel()))));

        public override async Task LoadData()
        {
            var settings = await DM.CDB.Table<MapSettings>().FirstOrDefaultAsync() ?? new MapSettings();
            // Satellite wins when both the satellite and hybrid flags are set; with neither flag
            // set the map type is Street.
            CurrentMapType = settings.isSatelliteMapMode ? MapType.Satellite : settings.isHybridMapMode ? MapType.Hybrid : MapType.Street;

            var today = DateTime.Today;
            // Closed status ids are used to drop already-closed appointments from earlier days out
            // of the unfinished set.
            var closedStatusIds = (await DM.CDB.QueryAsync<AppointmentStatus>("SELECT * FROM AppointmentStatus WHERE Closed = 1")).Select(x => x.Id).ToList();
            // Scheduled times are compared as local dates, and an appointment with no status
            // counts as status 0. Unscheduled appointments show only by their own setting, and the
            // MaxValue sort key puts them last.
            var appointments = (await DM.CDB.QueryAsync<Appointment>("SELECT * FROM Appointment WHERE AssignedTechId = ? AND IsDeleted = 0", _techId))
                .Where(x => x.ScheduledDateTime.HasValue
                    ? (settings.isTodaysAppointmentsVisible && x.ScheduledDateTime.Value.ToLocalTime().Date == today)
                      || (settings.isTommorrowsAppointmentsVisible && x.ScheduledDateTime.Value.ToLocalTime().Date == today.AddDays(1))
                      || (settings.isUnfinishedAppointmentsVisible && x.ScheduledDateTime.Value.ToLocalTime().Date < today && !closedStatusIds.Contains(x.AppointmentStatusId ?? 0))
                    : settings.isUnscheduledAppointmentsVisible)
                .OrderBy(x => x.ScheduledDateTime ?? DateTime.MaxValue)
                .ToList();

            var pins = new List<CustomPin>();
            foreach (var appointment in appointments)
            {
                var order = await DM.CDB.GetByIdAsync<Order>(appointment.OrderId);
                // An appointment whose order is missing, has a null coordinate or sits at 0,0 gets
                // no pin.
                if (order?.Latitude == null || order.Longitude == null || (order.Latitude == 0 && order.Longitude == 0))
                {
                    continue;
                }

                // The label falls back to the order number when the appointment has no name.
                pins.Add(new CustomPin
                {
                    Label = appointment.AppointmentName ?? order.OrderNumber,
                    Address = order.Description,
                    Position = new Position(order.Latitude.Value, order.Longitude.Value),
                    OrderId = order.Id,
                    AppointmentId = appointment.Id,
                    ScheduledDateTime = appointment.ScheduledDateTime,
                });
            }
            // The copy is taken before event pins join the list, so _appointmentPins holds
            // appointment pins only.
            _appointmentPins = pins.ToList();

            // For example, 4 hours at 15:00 UTC keeps locations from 11:00 UTC on. Each location's
            // time is its logged time, else its mobile created time, else its created time, and
            // the same key orders them.
            var since = DateTime.UtcNow.AddHours(-settings.amountOfHoursToDisplay);
            var locations = (await DM.CDB.QueryAsync<TechLocation>("SELECT * FROM TechLocation WHERE ServiceTechId = ? AND Latitude IS NOT NULL AND Longitude IS NOT NULL", _techId))
                .Where(x => (x.LoggedLocationDateTime ?? x.MobileCreatedDateTime ?? x.CreatedDateTime) >= since)
                .OrderBy(x => x.LoggedLocationDateTime ?? x.MobileCreatedDateTime ?? x.CreatedDateTime)
                .ToList();

            // The events LocationHelper logged, one layer for each kind the settings show or hide.
            var eventLayers = new Dictionary<MapEventType, (bool Visible, string Label)>
            {
                // Each entry pairs the setting that shows the layer with the label its pins carry.
                [MapEventType.isAppointmentStatusChange] = (settings.isAppointmentStatusChangesVisible, LLR.Instance.MapSettingStatusChanges),
                [MapEventType.isStartedPunchClock] = (settings.isStartedPunchClocksVisible, $"{LLR.Instance.MobilePunchClock} {LLR.Instance.MapSettingsStarted}"),
                [MapEventType.isStoppedPunchClock] = (settings.isStoppedPunchClocksVisible, $"{LLR.Instance.MobilePunchClock} {LLR.Instance.MapSettingsStopped}"),
                [MapEventType.isCompletedInspection] = (settings.isCompletedInspectionsVisible, $"{LLR.Instance.Inspection} {LLR.Instance.MapSettingsCompleted}"),
                [MapEventType.isCompletedInspectionSignature] = (settings.isCompletedInspectionSignatureVisible, $"{LLR.Instance.Inspection} {LLR.Instance.MapSettingsCompletedSignatures}"),
                [MapEventType.isCompletedOrderSummarySignature] = (settings.isCompletedOrderSummarySignaturesVisible, $"{LLR.Instance.OrderSummary} {LLR.Instance.MapSettingsCompletedSignatures}"),
            };
            // Locations whose event type has no entry, or whose layer is hidden, get no pin; they
            // only feed the trace.
            foreach (var location in locations.Where(x => eventLayers.TryGetValue(x.EventType, out var layer) && layer.Visible))
            {
                // The address shows the local time in the short general format, and is null when
                // neither the logged nor the mobile created time is set.
                pins.Add(new CustomPin
                {
                    Label = eventLayers[location.EventType].Label,
                    Address = (location.LoggedLocationDateTime ?? location.MobileCreatedDateTime)?.ToLocalTime().ToString("g"),
                    Position = new Position(location.Latitude.Value, location.Longitude.Value),
                    OrderId = location.OrderId,
                    AppointmentId = location.AppointmentId,
                });
            }
            // New collections replace the old ones instead of being changed in place, so bindings
            // see a single property change.
            MapPins = new ObservableCollection<CustomPin>(pins);

            var trace = new List<CustomPolyline>();
            // The trace needs at least two points and uses every location in the window in time
            // order, not only visible events. Its colour comes from the hex setting, or is blue
            // when that is empty.
            if (settings.isLocationHistoryVisible && locations.Count > 1)
            {
                trace.Add(new CustomPolyline(locations.Select(x => new Position(x.Latitude.Value, x.Longitude.Value)).ToList(),
                    string.IsNullOrEmpty(settings.LocationHistoryTraceColor) ? Color.Blue : Color.FromHex(settings.LocationHistoryTraceColor)));
            }
            LocationHistory = new ObservableCollection<CustomPolyline>(trace);

            // The first pin is the earliest appointment pin when any exist, otherwise the first
            // visible event; with no pins the region is left as it was.
            var first = pins.FirstOrDefault();
            if (first != null)
            {
                MapRegion = new MapSpan(first.Position, RegionDegrees, RegionDegrees);
            }
        }

        private void NavigateToNextAppointment()
        {
            // With no appointment pins there is nothing to move to.
            if (!_appointmentPins.Any())
            {
                return;
            }

            // The index is -1 when nothing is selected or the selected pin is not an appointment
            // pin, so the move starts at the first. With 3 pins and index 2, (2 + 1) % 3 = 0 wraps
            // back to the first.
            var index = SelectedPin == null ? -1 : _appointmentPins.IndexOf(SelectedPin);
            SelectedPin = _appointmentPins[(index + 1) % _appointmentPins.Count];
            MapRegion = new MapSpan(SelectedPin.Position, RegionDegrees, RegionDegrees);
        }
    }
}
