/*
 * Renders a PelravelNumberEntry as a native entry with a signed decimal keyboard and input filters
 * built from DecimalPrecision, Max, Min and AllowNegativeValue. OnElementChanged moves the focus
 * handlers from the old element to the new one, then sets the keyboard, border, text color and
 * filters. Focus events and border-related property changes repaint through SetBorderColor, and
 * focus state is also passed to the shared OrientationHelper instance. Filters are cleared on
 * detach and dispose, and rebuilt when any of the four numeric settings changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Pelravel.CustomForms.Droid;
using Pelravel.CustomForms.Droid.Extensions;
using Pelravel.CustomForms.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelNumberEntry), typeof(Pelravel.CustomForms.Droid.PelravelNumberEntryRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Renders a PelravelNumberEntry with a signed decimal keyboard and filters bounded by
    /// precision, min, max and the negative-value setting.
    /// </summary>
    public class PelravelNumberEntryRenderer : EntryRenderer
    {
        public PelravelNumberEntryRenderer(Context context) : base(context) { }

        /// <summary>
        /// A direct cast, so an attached element of another Entry type throws when this property is
        /// read.
        /// </summary>
        public new PelravelNumberEntry Element => (PelravelNumberEntry)base.Element;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Element != null)
                {
                    Element.Focused -= OnElementFocusChanged;
                    Element.Unfocused -= OnElementFocusChanged;
                }

                if (Control != null)
                    Control.ClearInputFilters();
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // Re-runs the IsEnabled branch of OnElementPropertyChanged, so Enabled and the
                // border follow the element the renderer now holds.
                OnElementPropertyChanged(this, new PropertyChangedEventArgs(Xamarin.Forms.View.IsEnabledProperty.PropertyName));
                e.OldElement.Focused -= OnElementFocusChanged;
                e.OldElement.Unfocused -= OnElementFocusChanged;

                if (Control != null)
                    Control.ClearInputFilters();
            }

            if (e.NewElement != null)
            {
                Element.Focused += OnElementFocusChanged;
                Element.Unfocused += OnElementFocusChanged;
                SetKeyboard();
                SetBorderColor();

                if (Control != null)
                {
                    Control.SetTextColor(Element.TextColor.ToAndroid());
                    // All four numeric settings are passed together, so each rebuild reflects the
                    // element's complete current configuration.
                    Control.SetInputFilters(Element.DecimalPrecision, Element.Max, Element.Min, Element.AllowNegativeValue);
                }
            }
        }

        private void OnElementFocusChanged(object sender, FocusEventArgs e)
        {
            SetBorderColor();
            OrientationHelper.Intance.SetCurrentOrientationBasedOnCellFocus(e.IsFocused);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.VisualElement.IsEnabledProperty.PropertyName)
                Enabled = Element.IsEnabled;

            // Any Keyboard change re-applies the numeric input type, so the keyboard set on the
            // element never takes over.
            if (e.PropertyName == Xamarin.Forms.InputView.KeyboardProperty.PropertyName)
                SetKeyboard();

            // Border property names are taken from PelravelEntry, so only a change raised under
            // those names triggers a repaint.
            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName ||
                e.PropertyName == PelravelEntry.BorderColorProperty.PropertyName ||
                e.PropertyName == PelravelEntry.DisabledBorderColorProperty.PropertyName ||
                e.PropertyName == PelravelEntry.FocusedBorderColorProperty.PropertyName)
                SetBorderColor();

            // A change to any one of the four numeric settings rebuilds the whole filter set.
            if (e.PropertyName == PelravelNumberEntry.DecimalPrecisionProperty.PropertyName ||
                e.PropertyName == PelravelNumberEntry.MaxProperty.PropertyName ||
                e.PropertyName == PelravelNumberEntry.MinProperty.PropertyName ||
                e.PropertyName == PelravelNumberEntry.AllowNegativeValueProperty.PropertyName)
                Control.SetInputFilters(Element.DecimalPrecision, Element.Max, Element.Min, Element.AllowNegativeValue);
        }

        void SetKeyboard()
        {
            // The input type is set unconditionally to a signed decimal number class, whatever the
            // element's Keyboard value is.
            Control.InputType = Android.Text.InputTypes.ClassNumber |
                                Android.Text.InputTypes.NumberFlagSigned |
                                Android.Text.InputTypes.NumberFlagDecimal;
        }

        /// <summary>
        /// Focused color wins over disabled color, which wins over the normal border color. A new
        /// 5-pixel stroked rectangle replaces the background on each call.
        /// </summary>
        void SetBorderColor()
        {
            var color = Element.BorderColor;
            if (!Element.IsEnabled)
                color = Element.DisabledBorderColor;

            if (Element.IsFocused)
                color = Element.FocusedBorderColor;

            using (var shape = new ShapeDrawable(new RectShape()))
            {
                shape.Paint.Color = color.ToAndroid();
                shape.Paint.StrokeWidth = 5f;
                shape.Paint.SetStyle(global::Android.Graphics.Paint.Style.Stroke);
                Control.SetBackground(shape);
            }
        }
    }
}
