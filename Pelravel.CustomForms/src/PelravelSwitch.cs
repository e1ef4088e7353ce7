/*
 * Extends the Xamarin.Forms Switch with bindable colors for each pairing of on/off and
 * enabled/disabled, plus two flags for whether the thumb and the track take those colors. Each
 * value is a BindableProperty with a CLR wrapper, so it can be set from XAML, styles or bindings.
 * The class only stores these values and applies no colors itself.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms {
    public class PelravelSwitch : Switch {

        #region Statics

        /// <summary>
        /// These shared defaults are passed to BindableProperty.Create below, so each new switch
        /// starts with them and ClearValue restores them.
        /// </summary>
        public static readonly Color DefaultOnEnabledColor = Color.FromRgb(0, 187, 0);
        /// <summary>
        /// The disabled defaults are lighter than the matching enabled ones: on goes from 0,187,0
        /// to 158,231,158.
        /// </summary>
        public static readonly Color DefaultOnDisabledColor = Color.FromRgb(158, 231, 158);
        public static readonly Color DefaultOffEnabledColor = Color.FromRgb(255, 0, 0);
        public static readonly Color DefaultOffDisabledColor = Color.FromRgb(231, 158, 160);
        #endregion

        #region Bindable Properties and their helpers

        /// <summary>
        /// nameof keeps the registered name in step with the wrapper property. The wrapper only
        /// forwards to GetValue and SetValue, so direct sets, bindings and styles all share one
        /// stored value.
        /// </summary>
        public static readonly BindableProperty OnEnabledColorProperty =
            BindableProperty.Create(nameof(OnEnabledColor), typeof(Color), typeof(PelravelSwitch), DefaultOnEnabledColor);
        public Color OnEnabledColor {
            get { return (Color)GetValue(OnEnabledColorProperty); }
            set { SetValue(OnEnabledColorProperty, value); }
        }

        public static readonly BindableProperty OffEnabledColorProperty =
            BindableProperty.Create(nameof(OffEnabledColor), typeof(Color), typeof(PelravelSwitch), DefaultOffEnabledColor);
        public Color OffEnabledColor {
            get { return (Color)GetValue(OffEnabledColorProperty); }
            set { SetValue(OffEnabledColorProperty, value); }
        }

        public static readonly BindableProperty OffDisabledColorProperty =
            BindableProperty.Create(nameof(OffDisabledColor), typeof(Color), typeof(PelravelSwitch), DefaultOffDisabledColor);
        public Color OffDisabledColor {
            get { return (Color)GetValue(OffDisabledColorProperty); }
            set { SetValue(OffDisabledColorProperty, value); }
        }

        public static readonly BindableProperty OnDisabledColorProperty =
            BindableProperty.Create(nameof(OnDisabledColor), typeof(Color), typeof(PelravelSwitch), DefaultOnDisabledColor);
        public Color OnDisabledColor {
            get { return (Color)GetValue(OnDisabledColorProperty); }
            set { SetValue(OnDisabledColorProperty, value); }
        }

        /// <summary>
        /// Both flags default to true, so a new switch reports both thumb and track coloring as on
        /// until a caller changes them.
        /// </summary>
        public static readonly BindableProperty ShouldColorThumbProperty =
            BindableProperty.Create(nameof(ShouldColorThumb), typeof(bool), typeof(PelravelSwitch), true);
        public bool ShouldColorThumb {
            get { return (bool)GetValue(ShouldColorThumbProperty); }
            set { SetValue(ShouldColorThumbProperty, value); }
        }

        public static readonly BindableProperty ShouldColorTrackProperty =
            BindableProperty.Create(nameof(ShouldColorTrack), typeof(bool), typeof(PelravelSwitch), true);
        public bool ShouldColorTrack {
            get { return (bool)GetValue(ShouldColorTrackProperty); }
            set { SetValue(ShouldColorTrackProperty, value); }
        }

        #endregion

    }
}
