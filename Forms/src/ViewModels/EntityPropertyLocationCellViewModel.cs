/*
 * A location cell that shows a latitude and longitude as text, opens them in the platform's map
 * app, and can replace them with the device's current position. The constructor seeds the private
 * Latitude and Longitude strings. Each of their change handlers rebuilds LatLong, and LatLong's
 * handler decides whether the view button shows. The edit command asks the user to confirm and
 * checks location permission. It then reads a position, writes it onto the Equipment record loaded
 * by EntityId, saves that record, and stores two LocalChange entries holding the old and new
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Common.Database;
using Common.Helpers;
using Common.Models;
using Common.Models.Generated;
using Forms.Helpers;
using Forms.Providers;
using Pelravel.Localization.Interfaces;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using ViewModels;
using ViewModels.Infos;

namespace Forms.ViewModels
{
  public class EntityPropertyLocationCellViewModel :
    EntityDoubleCellViewModel
  {
    #region params

    private bool _showEditLocationButton = true;

    #endregion
    #region Constructor

    public EntityPropertyLocationCellViewModel(double? latitude, double? longitude) : base(latitude,
      CellProvider.Instance.CreateHandler<double?>(),
      DependencyManager.GetInfo<PropertyCellInfo<double?>>(x => x.CreateProperty<double ?>(null)))
    {
      LocalizationKey = LLR.Instance.LocationHeaderKey;
      if (latitude.HasValue && longitude.HasValue)
      {
        // Latitude is set while Longitude is still null, so LatLong first becomes the
        // no-location-set text and only gets the pair when Longitude is set. Example: 51.5 and
        // -0.12 end as "51.5, -0.12". Invariant culture keeps "." as the decimal separator.
        Latitude = latitude.Value.ToString(CultureInfo.InvariantCulture);
        Longitude = longitude.Value.ToString(CultureInfo.InvariantCulture);
        ShowViewLocationButton = true;
      } else
      {
        // Longitude stays null, so the Latitude handler turns LatLong into the no-location-set
        // text, not this text, and the view button stays hidden.
        Latitude = LLR.Instance.MobileNoLocation;
      }
      

      Info.AllowRequiredToChange = false;
      Info.AllowEditableToChange = false;
    }

    #endregion

    #region Property

    #region LatLong

    private string _latLong;

    public string LatLong
    {
      get => _latLong;
      set => SetProperty(ref _latLong, value, OnLatLongChanged);
    }

    /// <summary>
    /// Only the exact no-location-set text hides the button; any other value, including null, shows
    /// it.
    /// </summary>
    private void OnLatLongChanged(string obj)
    {
      ShowViewLocationButton =
        !string.Equals(obj, LLR.Instance.MobileNoLocationSet);
    }

    #endregion

    #region Latitude

    private string _latitude;

    private string Latitude
    {
      get => _latitude;
      set => SetProperty(ref _latitude, value, OnLatitudeChanged);
    }

    private void OnLatitudeChanged(string obj)
    {
      // Both parts must be non-empty; otherwise LatLong gets the no-location-set text. The
      // Longitude handler mirrors this check.
      if (!string.IsNullOrEmpty(obj) && !string.IsNullOrEmpty(Longitude))
      {
        LatLong = Latitude + ", " + Longitude;
      } else
      {
        LatLong = LLR.Instance.MobileNoLocationSet;
      }
    }

    #endregion

    #region Longitude

    private string _longitude;

    private string Longitude
    {
      get => _longitude;
      set => SetProperty(ref _longitude, value, OnLongitudeChanged);
    }

    private void OnLongitudeChanged(string obj)
    {
      if (!string.IsNullOrEmpty(obj) && !string.IsNullOrEmpty(Latitude))
      {
        LatLong = Latitude + ", " + Longitude;
      } else
      {
        LatLong = LLR.Instance.MobileNoLocationSet;
      }
    }

    #endregion

    #region ShowViewLocationButton

    private bool _showViewLocationButton;

    public bool ShowViewLocationButton
    {
      get => _showViewLocationButton;
      set => SetProperty(ref _showViewLocationButton, value);
    }

    #endregion

    #region

    private AsyncRelayCommand _viewLocationCommand;

    public AsyncRelayCommand ViewLocationCommand =>
      _viewLocationCommand ?? (_viewLocationCommand =
        new AsyncRelayCommand(ExecuteViewLocationCommand));

    private async Task ExecuteViewLocationCommand(CancellationToken t = default(CancellationToken))
    {
      // URL-encoding turns "51.5, -0.12" into "51.5%2C+-0.12" so it fits as a query value in each
      // of the three platform map URIs.
      var encoded = WebUtility.UrlEncode(LatLong);
      var success = false;
      try
      {
        success =
          await Launcher.TryOpenAsync(
            new Uri(
              DeviceHelper.OnPlatform(
                $"http://maps.apple.com/?q={encoded}",
                $"geo:0,0?q={encoded}",
                $"bingmaps:?where={encoded}")));
      } catch (Exception ex)
      {
        // A failure to build the URI or to launch it is reported with the encoded text under "Map"
        // and then handled like a false result, so the same alert appears.
        success = false;
        var analyticsDataCollection = new AnalyticsDataCollection();
        analyticsDataCollection.Add("Map", encoded ?? "");
        CrossAnalytics.Current.Report(ex, analyticsDataCollection);
      }

      if (!success)
      {
        await FormsDialoger.Instance.DisplayAlert(
          LLR.Instance.MobileFailedToOpenMapUrlTitle,
          LLR.Instance.MobileFailedToOpenMapUrl,
          LLR.Instance.Ok);
      }
    }

    #endregion

    #region ShowEditLocationButton

    

    public bool ShowEditLocationButton {
      get => _showEditLocationButton;
      set => SetProperty(ref _showEditLocationButton, value);
    }

    #endregion

    #region EditLocationCommand

    private AsyncRelayCommand _editLocationCommand;

    public AsyncRelayCommand EditLocationCommand => _editLocationCommand ?? (_editLocationCommand = new AsyncRelayCommand(ExecuteEditLocationCommand));

    private async Task ExecuteEditLocationCommand(CancellationToken t = default(CancellationToken))
    {
      //prompt user about setting location for equipment.
      var selection =
        await FormsDialoger.Instance.DisplayAlert(
          LLR.Instance.MobileSetLocationHeader,
          LLR.Instance.MobileSetLocationDetail,
          LLR.Instance.Yes, LLR.Instance.No);

      // Declining leaves the stored record and the shown values unchanged.
      if (!selection) return;

      // The status is only checked here, not requested. Any status other than Granted goes to the
      // permission alert.
      PermissionStatus permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

      if (permissionStatus == PermissionStatus.Granted)
      {
        var position =
          await LocationHelper.Instance.GetPosition(
            GeolocationAccuracy.Best);

        // With no position, nothing is saved.
        if (position == null)
        {
          await FormsDialoger.Instance.DisplayAlert(
          LLR.Instance.LocationNotFoundHeader,
          LLR.Instance.LocationNotFoundWarning,
          LLR.Instance.Ok);

          return;
        }
        
        var equipment = await
          DatabaseHelper.Instance.GetByIdAsync<Equipment>(EntityId);

        // Both LocalChange entries must be built before the assignments below so that they capture
        // the old coordinates.
        var lat = new LocalChange(equipment, "Latitude",$"{equipment.Latitude}", $"{position.Latitude}");
        var lng = new LocalChange(equipment, "Longitude",$"{equipment.Longitude}", $"{position.Longitude}");
        equipment.Latitude = position.Latitude;
        equipment.Longitude = position.Longitude;
        // Unlike LatLong, Location has no space after the comma, for example "51.5,-0.12".
        equipment.Location = string.Format(CultureInfo.InvariantCulture, "{0},{1}", position.Latitude, position.Longitude);

        // Latitude is updated before Longitude, so LatLong briefly holds the no-location-set text
        // when no Longitude was set before.
        Latitude = equipment.Latitude.Value.ToString(CultureInfo.InvariantCulture);
        Longitude = equipment.Longitude.Value.ToString(CultureInfo.InvariantCulture);

        // The equipment is saved first, and only then are the two change entries inserted.
        await DatabaseHelper.Instance
          .InsertOrUpdateAsync(equipment);

        await DM.CDB.InsertAllAsync(new List<LocalChange> {lat, lng});
      }
      else
      {
        await FormsDialoger.Instance.DisplayPermissionAlert(
          AppInfo.Name,
          LLR.Instance.OrderCouldNotBeCreatedError,
          LLR.Instance.SinglePermissionBody, LLR.Instance, Permission.Location.ToString()
        );
      }
    }

    #endregion

    #endregion
  }
}
