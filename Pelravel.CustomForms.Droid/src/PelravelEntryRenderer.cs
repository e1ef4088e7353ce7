/*
 * Renders a PelravelEntry as a native entry whose stroked border reflects enabled and focus state.
 * OnElementChanged swaps focus handlers from the old element to the new one, sets the keyboard,
 * border, text color and case filters, and turns off suggestions for non-normal case modes. Focus
 * events and border-related property changes both repaint through SetBorderColor, and focus state
 * is also passed to the shared OrientationHelper instance. Input filters are cleared on detach and
 * dispose, and rebuilt when MaxLength or CaseSensitivity changes.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Pelravel.CustomForms.Droid.Extensions;
using Pelravel.CustomForms.Droid.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelEntry), typeof(Pelravel.CustomForms.Droid.PelravelEntryRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Renders a PelravelEntry with a state-dependent border, an optional numeric keyboard and case
    /// input filters.
    /// </summary>
    public class PelravelEntryRenderer : EntryRenderer
    {
        public PelravelEntryRenderer(Context context) : base(context) { }

        /// <summary>
        /// A direct cast, so it throws if the attached element is some other Entry type. A null
        /// element stays null.
        /// </summary>
        public new PelravelEntry Element => (PelravelEntry)base.Element;

        protected override void Dispose(bool disposing)
        {
            // Handlers and filters are removed only while an element is still attached.
            if (disposing && Element != null)
            {
                Element.Focused -= OnElementFocusChanged;
                Element.Unfocused -= OnElementFocusChanged;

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
                // border match the element the renderer now holds.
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

                // Non-normal case modes OR in the no-suggestions flag and keep the other input
                // type bits.
                if (Element.CaseSensitivity != CaseSensitivity.Normal)
                    Control.InputType |= Android.Text.InputTypes.TextFlagNoSuggestions;

                Control.SetTextColor(Element.TextColor.ToAndroid());
                Control.SetInputFilters(Element.CaseSensitivity, Element.ShouldMonitorCaseSensitivity);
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

            if (e.PropertyName == InputView.KeyboardProperty.PropertyName)
                SetKeyboard();

            // A change to the enabled state or to any of the three border colors repaints the
            // border.
            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName ||
                e.PropertyName == PelravelEntry.BorderColorProperty.PropertyName ||
                e.PropertyName == PelravelEntry.DisabledBorderColorProperty.PropertyName ||
                e.PropertyName == PelravelEntry.FocusedBorderColorProperty.PropertyName)
                SetBorderColor();

            if (e.PropertyName == InputView.MaxLengthProperty.PropertyName || e.PropertyName == PelravelEntry.CaseSensitivityProperty.PropertyName)
                Control.SetInputFilters(Element.CaseSensitivity, Element.ShouldMonitorCaseSensitivity);
        }

        void SetKeyboard()
        {
            // Only the Numeric keyboard replaces the input type, with a signed decimal number
            // class. Other keyboards keep whatever input type the base renderer set.
            if (Element.Keyboard == Xamarin.Forms.Keyboard.Numeric)
                Control.InputType = Android.Text.InputTypes.ClassNumber |
                                    Android.Text.InputTypes.NumberFlagSigned |
                                    Android.Text.InputTypes.NumberFlagDecimal;
        }

        /// <summary>
        /// Focused color wins over disabled color, which wins over the normal border color. A new
        /// 5-pixel stroked rectangle replaces the control background on each call.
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
