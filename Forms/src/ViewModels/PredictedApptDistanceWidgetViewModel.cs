/*
 * Estimates the distance to travel between today's open appointments and lists them stop by stop.
 * LoadDataAction queries appointments scheduled within the local day and attaches their orders'
 * coordinates and addresses. CalculateTravelDistances then turns them into a chain of legs that
 * starts at the device position and follows schedule order. Appointments whose location cannot be
 * found are grouped separately in Contents, and the sum of the known legs becomes
 * EstimatedTravelDistance. The widget tap opens this same view model as a list page, and choosing
 * a row loads that appointment into ViewModelCache before opening its order or appointment page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Forms.Helpers;
using Common.Attributes;
using Common.Database;
using Common.Models.Generated;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;
using Common.Extensions;
using Common.Models;
using Microsoft.AppCenter.Crashes;
using Forms.Views;
using Xamarin.Forms;
using SQLite;
using Pelravel.Common;
using Common.Helpers;
using ViewModels;
using ViewModels.Infos;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Forms.ViewModels
{
    [ViewType(typeof(EntityListPage))]
    public class PredictedApptDistanceWidgetViewModel : BaseWidgetViewModel<Appointment>, IEntityPageViewModel
    {
        #region Props

        /// <summary>
        /// Today's appointments in ScheduledDateTime order; CalculateTravelDistances walks them in
        /// this order, which fixes the sequence of legs.
        /// </summary>
        List<Appointment> Appointments { get; set; }

        /// <summary>
        /// The setter also raises a change for EstimatedTravelDistanceString, which is computed
        /// from this value.
        /// </summary>
        public double EstimatedTravelDistance
        {
            get => _estimatedTravelDistance;
            set
            {
                SetProperty(ref _estimatedTravelDistance, value);
                OnPropertyChanged(nameof(EstimatedTravelDistanceString));
            }
        }
        public List<TravelDistance<Appointment>> TravelDistances { get => _travelDistances; set => SetProperty(ref _travelDistances, value); }
        /// <summary>
        /// Selecting a row runs OnTravelDistanceSelected, which then clears the selection again.
        /// </summary>
        public TravelDistance<Appointment> SelectedItem { get => _selectedItem; set => SetProperty(ref _selectedItem, value, onChanged: OnTravelDistanceSelected); }
        public global::ViewModels.ObservableRangeCollection<TravelDistanceCollection> Contents { get => _contents; set => SetProperty(ref _contents, value); }
        public bool DisplayOrderHeader { get => _displayOrderHeader; set => SetProperty(ref _displayOrderHeader, value); }
        public bool SearchEnabled { get => _searchEnabled; set => SetProperty(ref _searchEnabled, value); }
        //not used in this widget but required by IEntityPageViewModel interface
        public string CheckDownTimeText { get; set; }
        /// <summary>
        /// Whole-number formatting, so 12.6 shows as 13, with the unit on the next line: Miles when
        /// LocalizedEarthRadius equals 3959 and Kilometers otherwise.
        /// </summary>
        public string EstimatedTravelDistanceString => $"{EstimatedTravelDistance:N0}\n{(Forms.Helpers.DistanceCalcHelper.LocalizedEarthRadius == 3959d ? LLR.Instance.Miles : LLR.Instance.Kilometers)}"; //"N2" was returning 2 decimal places even when it wasnt needed.

        const string AppointmentAlias = "app";
        const string AppointmentStatusAlias = "appstat";
        const string OrderAlias = "o";

        #endregion Props

        #region Backing Fields

        double _estimatedTravelDistance;
        List<TravelDistance<Appointment>> _travelDistances;
        TravelDistance<Appointment> _selectedItem;
        global::ViewModels.ObservableRangeCollection<TravelDistanceCollection> _contents;
        bool _displayOrderHeader;
        bool _searchEnabled;

        #endregion Backing Fields

        public PredictedApptDistanceWidgetViewModel(Widget widget) : base(widget)
        {
            _title = LLR.Instance.MobileRemainingEstimatedTravelDistance;
            Appointments = new List<Appointment>();
            // Columns read back into Appointment; OrderId is needed to attach each appointment's
            // Order afterwards.
            DesiredPropertiesForQuery = new List<string>()
            {
                $"{AppointmentAlias}.Id",
                $"{AppointmentAlias}.AppointmentName",
                $"{AppointmentAlias}.ScheduledDateTime",
                $"{AppointmentAlias}.OrderId",
            };
            TapEnabled = true;
            DisplayOrderHeader = false;
            SearchEnabled = false;
        }

        protected override async Task LoadDataAction()
        {
            // The day window is the local date, from midnight up to one tick before the next
            // midnight, expressed in UTC.
            DateTime now = DateTime.Now;
            DateTime startOfDay = now.Date.ToUniversalTime();
            DateTime endOfDay = now.Date.AddDays(1).Date.AddTicks(-1).ToUniversalTime();

            // Only the id, coordinates, ship-to name and site address fields of each order are
            // fetched.
            var orderProperties = new List<string> { "Id", "Latitude", "Longitude", "ShipToName", "SiteAddress1", "SiteAddress2", "SiteAddress3", "SiteCity", "SiteCountry", "SiteRegion", "SitePostalCode" };
            var orders = Enumerable.Empty<Order>();

            var appts = await DM.CDB.QueryAsync<Appointment>(CreateQuery(), startOfDay, endOfDay);
            Appointments = appts.OrderBy(a => a.ScheduledDateTime).ToList();

            // Orders are loaded in one query for the distinct OrderIds, then matched back to each
            // appointment by Id; an appointment whose order is not found keeps a null Order.
            orders = await DM.CDB.QueryAsync<Order>($"SELECT {string.Join(",", orderProperties)} FROM `Order` WHERE Id IN ({string.Join(",", Appointments.SelectDistinct(a => a.OrderId))})");

            foreach (var appt in Appointments)
                appt.Order = orders.FirstOrDefault(ord => ord.Id == appt.OrderId);

            #region Travel Distances for the day's appts

            TravelDistances = await CalculateTravelDistances();

            // Appointments that got no leg in TravelDistances (no order or no resolvable location)
            // form the unspecified group. Each is flagged as both start and end point with no
            // location or distance, so its DistanceString is null. The query is deferred and is
            // evaluated once for Any and again for ToList.
            var unspecified = from a in Appointments.Except(TravelDistances.Select(x => x.Model))
                              select new TravelDistance<Appointment>(a, null, a.AppointmentName, GetAppointmentSiteInfo(a), null, true, true);

            // The located legs come first under MyAppointments; the second group is added only
            // when it is non-empty.
            Contents = new global::ViewModels.ObservableRangeCollection<TravelDistanceCollection>(new List<TravelDistanceCollection>() { new TravelDistanceCollection(TravelDistances, LLR.Instance.MyAppointments) });

            if (unspecified.Any())
            {
                Contents.Add(new TravelDistanceCollection(unspecified.ToList(), LLR.Instance.UnspecifiedLocations));
            }
            #endregion Travel Distances for the day's appts

            // Null distances count as zero, so an unknown first leg adds nothing to the total.
            EstimatedTravelDistance = TravelDistances.Sum(ad => ad.DistanceToNextDestination ?? 0);

            await Task.Delay(1500).ContinueWith(t => ExecuteChangeView(default));
        }

        /// <summary>
        /// Builds the chain. Entry 0 is the device position; each appointment with a location
        /// appends an entry and sets the previous entry's DistanceToNextDestination to the distance
        /// between the two. For example, position P and appointments A, B, C, where B has no
        /// location, yield P (P to A), A (A to C), C (end point), with B left out. When the
        /// position is unknown, entry 0 keeps a null distance and shows UnknownDistance, while
        /// later legs are still measured.
        /// </summary>
        public async Task<List<TravelDistance<Appointment>>> CalculateTravelDistances()
        {
            var travelDistances = new List<TravelDistance<Appointment>>();

            Location currentLocation = null;

            var myLocation = await LocationHelper.Instance.GetPosition(GeolocationAccuracy.Best);
            // A position of exactly 0,0 is treated the same as a null result: no known position.
            currentLocation = myLocation?.Latitude == 0 && myLocation?.Longitude == 0 ? null : myLocation;
            travelDistances.Add(new TravelDistance<Appointment>(null, currentLocation, LLR.Instance.MobileMyCurrentLocation, null, null, true));

            // Index of the last entry added; the next located appointment writes its leg distance
            // into that entry.
            int currentTravelLegIndex = 0;

            foreach (Appointment appt in Appointments)
            {

                Location startLocation = await GetAppointmentLocation(appt);

                if (startLocation != null)
                {
                    // currentLocation is null only while at entry 0 with an unknown position;
                    // after the first located appointment it is always set.
                    if (currentLocation != null) travelDistances[currentTravelLegIndex].DistanceToNextDestination = DistanceCalcHelper.DistanceBetween(currentLocation, startLocation);
                    travelDistances.Add(new TravelDistance<Appointment>(appt, startLocation, appt.AppointmentName, GetAppointmentSiteInfo(appt)));

                    currentTravelLegIndex++;
                    currentLocation = startLocation;
                }
            }
            // Marks the last entry as the end point. With no located appointments that is entry 0
            // itself, so its DistanceString becomes null instead of UnknownDistance.
            travelDistances[currentTravelLegIndex].IsEndPoint = true;

            return travelDistances;
        }

        /// <summary>
        /// Produces the local scheduled time followed by " - " and the ship-to name, or only the
        /// time when the order or its ShipToName is missing. An unscheduled appointment gives an
        /// empty time part.
        /// </summary>
        string GetAppointmentSiteInfo(Appointment appointment)
        {
            string schedTime = appointment.ScheduledDateTime?.UtcToLocal().ToString("t");
            return $"{schedTime}{(appointment.Order?.ShipToName == null ? string.Empty : $" - {appointment.Order?.ShipToName}")}";
        }

        /// <summary>
        /// Uses the order's stored coordinates when both are present; otherwise geocodes the
        /// order's ToString text with Xamarin.Essentials Geocoding. Any geocoding exception, an
        /// empty result, or a first match at 0,0 gives null, which leaves the appointment in the
        /// unspecified group.
        /// </summary>
        async Task<Location> GetAppointmentLocation(Appointment appt)
        {
            if (appt?.Order == null)
                return null;

            double? lat = appt?.Order?.Latitude;
            double? lon = appt?.Order?.Longitude;

            if (lat != null && lon != null)
                return new Location((double)lat, (double)lon);

            var addressQuery = ((appt?.Order)).ToString();
            IEnumerable<Location> locations;
            try
            {
                locations = await Geocoding.GetLocationsAsync(addressQuery);
            }
            catch (Exception)
            {
                return null;
            }
            var address = locations?.FirstOrDefault();
            return address == null || (address.Latitude == 0 && address.Longitude == 0) ? null : address;
        }
        /// <summary>
        /// Pushes this view model as its own list page, then shows the permission alert if location
        /// permission is not granted; the page is pushed either way.
        /// </summary>
        protected override async Task ExecuteTapAction()
        {
            await base.ExecuteTapAction();
            await FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(this));
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location) != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                await FormsDialoger.Instance.DisplayPermissionAlert(AppInfo.Name, LLR.Instance, Permission.Location.ToString());
        }
        /// <summary>
        /// For a row with an appointment, ViewModelCache is initialized with its order and
        /// appointment ids, and the page opens on the main thread only if that completes without
        /// fault or cancellation. The current-location row has no Model and does nothing. Clearing
        /// SelectedItem lets the same row be picked again.
        /// </summary>
        void OnTravelDistanceSelected(TravelDistance<Appointment> td)
        {
            if (td?.Model != null)
            {
                ViewModelCache.Instance.Initialize(td.Model.OrderId, td.Model.Id).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(OpenAppointmentOrderPage);
                }, TaskContinuationOptions.OnlyOnRanToCompletion);
            }
            SelectedItem = null;
        }

        /// <summary>
        /// Runs on the main thread; the navigation tasks are started but not awaited, so this
        /// returns before the page is shown.
        /// </summary>
        void OpenAppointmentOrderPage()
        {
            // If there is no Order then it must be an unscheduled appointment, open the appointment directly
            if (ViewModelCache.Instance.CurrentOrder == null)
            {
                AppointmentViewModel apptVM = new AppointmentViewModel(ViewModelCache.Instance.AppointmentId);
                FormsNavigator.Instance.PushAsync(ViewFactory.CreatePage(apptVM)).ConfigureAwait(false);
            }
            else
            {
                OrderListViewModel.BuildOrderPage(ViewModelCache.Instance.OrderId, ViewModelCache.Instance.AppointmentId).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Appends the app alias to the base FROM text; the joins and filters below use it.
        /// </summary>
        public override string CreateFromSection()
        {
            return $"{base.CreateFromSection()}{AppointmentAlias} ";
        }
        /// <summary>
        /// The inner joins drop appointments without a matching order or status row.
        /// </summary>
        public override string CreateJoinSection()
        {
            return $"INNER JOIN `Order` {OrderAlias} ON {AppointmentAlias}.OrderId = {OrderAlias}.Id INNER JOIN AppointmentStatus {AppointmentStatusAlias} ON {AppointmentAlias}.AppointmentStatusId = {AppointmentStatusAlias}.Id";
        }
        /// <summary>
        /// The two ? placeholders take startOfDay and endOfDay, in that order, from LoadDataAction.
        /// Only open, undeleted appointments on undeleted orders pass.
        /// </summary>
        public override string CreateWhereSection()
        {
            return $"WHERE {AppointmentAlias}.ScheduledDateTime >= ? AND {AppointmentAlias}.ScheduledDateTime < ? AND {AppointmentStatusAlias}.Closed = 0 AND {AppointmentAlias}.IsDeleted = 0 AND {OrderAlias}.IsDeleted = 0";
        }
    }

    /// <summary>
    /// One row of the route: an optional model, the location it starts from, its labels, and the
    /// distance to the next located stop.
    /// </summary>
    public class TravelDistance<T>
        where T : ISPXModel
    {
        ICommand _openMapCommand;

        /// <summary>
        /// Created on first use; opens the device map at the start location's latitude and
        /// longitude, separated by a comma.
        /// </summary>
        public ICommand OpenMapCommand => _openMapCommand ?? (_openMapCommand = new Command(()
            => DeviceHelper.OpenMap($"{StartLocation?.Latitude},{StartLocation?.Longitude}")));

        public TravelDistance(T model, Location loc, string title, string subtitle = null,
                              double? distanceToNext = null, bool isStartPoint = false, bool isEndPoint = false)
        {
            Model = model;
            StartLocation = loc;
            Title = title;
            Subtitle = subtitle;
            DistanceToNextDestination = distanceToNext;
            IsStartPoint = isStartPoint;
            IsEndPoint = isEndPoint;
        }

        #region Props

        public T Model { get; set; }
        public Location StartLocation { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public double? DistanceToNextDestination { get; set; } = null;
        public bool IsStartPoint { get; set; } = false;
        public bool IsEndPoint { get; set; } = false;
        /// <summary>
        /// A null distance shows UnknownDistance, except on the end point, which has no next stop
        /// and shows nothing. Otherwise the distance is whole-number formatted with
        /// DistanceCalcHelper.UnitString.
        /// </summary>
        public string DistanceString
        {
            get
            {
                if (DistanceToNextDestination == null)
                    return IsEndPoint ? null : LLR.Instance.UnknownDistance;
                else
                    return $"{DistanceToNextDestination:N0} {DistanceCalcHelper.UnitString}";
            }
        }

        #endregion Props
    }

    /// <summary>
    /// A titled group of rows for Contents. The IViewModel members it provides are inert: no item
    /// adding, no search match, and SetTitleLocalized does nothing.
    /// </summary>
    public class TravelDistanceCollection : List<TravelDistance<Appointment>>, IViewModel
    {
        public TravelDistanceCollection(IEnumerable<TravelDistance<Appointment>> enumerable, string title = null) : base(enumerable)
        {
            Title = title;
        }
        #region View Settings, Titles, and Icons

        public string Title { get; set; }
        public bool CanAddItems => false;
        public string Icon { get; set; }

        #endregion View Settings, Titles, and Icons

        #region Grouping

        public bool IsEnabled { get; set; }
        public string GroupID { get; set; }
        public int SortOrder { get; set; }

        #endregion Grouping

        #region Localization

        public bool IsTitleEditable { get; set; }
        public string LocalizationKey { get; set; }

        #endregion Localization

        #region Interface Implementations

        public void Dispose() { }
        public bool InfoContainsString(string innerString) { return false; }

        public void SetTitle(string title) => Title = title;
        public void SetTitleLocalized(string key = null) { }

        #endregion Interface Implementations
    }
}
