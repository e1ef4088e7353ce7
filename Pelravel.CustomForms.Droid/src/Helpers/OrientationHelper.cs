/*
 * Works out whether the device's natural orientation is portrait or landscape, and uses that to
 * lock the current activity to its present orientation while a cell has focus. Initialize must run
 * first; it compares the display rotation with the configured orientation.
 * SetCurrentOrientationBasedOnCellFocus then maps the current rotation to a fixed
 * ScreenOrientation when focused, and hands rotation back to the sensor when not.
 */
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;

using Application = Android.App.Application;
using Plugin.CurrentActivity;

namespace Pelravel.CustomForms.Droid.Helpers
{
  public class OrientationHelper
  {
    private static OrientationHelper _instance;
    private bool _initialized = false;
    private Orientation _defaultOrientation = Orientation.Portrait;

    /// <summary>
    /// Created on first read and reused after that.
    /// </summary>
    public static OrientationHelper Intance => (_instance == null ? (_instance = new OrientationHelper()) : _instance);

    public void Initialize()
    {
      var currentRotation = CrossCurrentActivity.Current.Activity.WindowManager.DefaultDisplay.Rotation;
      var config = CrossCurrentActivity.Current.Activity.Resources.Configuration;
      
      // Rotation 0 or 180 with a landscape configuration, or 90 or 270 with a portrait one, means
      // the natural orientation is landscape. For example, Rotation0 with Orientation.Landscape
      // sets the default to Landscape.
      if ((((currentRotation == SurfaceOrientation.Rotation0) || (currentRotation == SurfaceOrientation.Rotation180)) && (config.Orientation == Orientation.Landscape)) 
        || ((currentRotation == SurfaceOrientation.Rotation90 || currentRotation == SurfaceOrientation.Rotation270) && (config.Orientation == Orientation.Portrait)))
      {
          // Written through _instance rather than this, so Intance must have been read before
          // Initialize runs; only that shared object is affected.
          _instance._defaultOrientation = Orientation.Landscape;
      }

      _initialized = true;
    }

    /// <summary>
    /// On a portrait-natural device the rotation maps directly; for example, Rotation90 gives
    /// Landscape and Rotation270 gives ReverseLandscape.
    /// </summary>
    public static ScreenOrientation GetCurrentOrientationForPortraitDevice(SurfaceOrientation currentRotation)
    {
      switch (currentRotation) {
        case SurfaceOrientation.Rotation0:
          return ScreenOrientation.Portrait;
        case SurfaceOrientation.Rotation180:
          return ScreenOrientation.ReversePortrait;
        case SurfaceOrientation.Rotation270:
          return ScreenOrientation.ReverseLandscape;
        case SurfaceOrientation.Rotation90:
          return ScreenOrientation.Landscape;
        default:
          return ScreenOrientation.Portrait;
      }
    }

    /// <summary>
    /// On a landscape-natural device each rotation is a quarter turn further on: Rotation90 gives
    /// ReversePortrait and Rotation270 gives Portrait.
    /// </summary>
    public static ScreenOrientation GetCurrentOrientationForLandscapeDevice(SurfaceOrientation currentRotation)
    {
      switch (currentRotation)
      {
        case SurfaceOrientation.Rotation0:
          return ScreenOrientation.Landscape;
        case SurfaceOrientation.Rotation180:
          return ScreenOrientation.ReverseLandscape;
        case SurfaceOrientation.Rotation90:
          return ScreenOrientation.ReversePortrait;
        case SurfaceOrientation.Rotation270:
          return ScreenOrientation.Portrait;
        default:
          return ScreenOrientation.Landscape;
      }
    }

    public void SetCurrentOrientationBasedOnCellFocus(bool isFocused)
    {
      // Does nothing until Initialize has set _initialized.
      if (!_initialized)
        return;

      if (isFocused)
      {
        SurfaceOrientation currentRotation = CrossCurrentActivity.Current.Activity.WindowManager.DefaultDisplay.Rotation;
        CrossCurrentActivity.Current.Activity.RequestedOrientation = _defaultOrientation == Orientation.Landscape ? GetCurrentOrientationForLandscapeDevice(currentRotation) : GetCurrentOrientationForPortraitDevice(currentRotation);
      }
      else
      {
        // Sensor releases the lock so the activity follows the device's rotation again.
        CrossCurrentActivity.Current.Activity.RequestedOrientation = ScreenOrientation.Sensor;
      }
    }
  }
}
