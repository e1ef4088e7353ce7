/*
 * Shows a nullable duration from a PelravelTimePicker element in a read-only EditText and lets the
 * user change it through a PelravelTimeSpanPickerDialog. OnElementChanged builds the text field,
 * hooks its click and the element's focus events, then applies the text, border and text color;
 * later property changes refresh only the matching part. A click opens a fresh dialog whose
 * positive and discard buttons write back to Element.TimeSpan, and that write raises a property
 * change that rewrites the text. The current dialog is kept in a field so its handlers can be
 * detached and its minute interval updated while it exists.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Pelravel.CustomForms.Droid.Dialogs;
using Pelravel.CustomForms.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using TimePicker = Xamarin.Forms.TimePicker;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelTimePicker), typeof(Pelravel.CustomForms.Droid.PelravelTimePickerRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Renders a PelravelTimePicker as a non-focusable EditText that opens a duration picker dialog
    /// on click and draws its border from the element's state.
    /// </summary>
    public class PelravelTimePickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<PelravelTimePicker, EditText>
    {
        /// <summary>
        /// Makes Dispose run its unsubscribing and the base disposal only once, even if called
        /// repeatedly.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The most recently opened dialog, null until the first click; kept so its events can be
        /// unsubscribed when it is replaced or the renderer is disposed.
        /// </summary>
        private PelravelTimeSpanPickerDialog _dialogFragment;

        public PelravelTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                if (Element != null)
                {
                    Element.Focused   -= OnElementFocusChanged;
                    Element.Unfocused -= OnElementFocusChanged;
                }

                if (Control != null)
                {
                    Control.Click -= OnTextFieldClicked;
                }

                if (_dialogFragment != null)
                {
                    _dialogFragment.PositiveClicked -= OnPositiveClicked;
                    _dialogFragment.DiscardClicked  -= OnDiscardClicked;
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<PelravelTimePicker> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                return;
            }

            // Focusable is false so a tap never brings up the keyboard or allows typing; the value
            // can only change through the dialog opened on Click.
            var editText = new EditText(Context)
                           {
                               Focusable  = false,
                               Clickable  = true,
                               Tag        = this
                           };

            editText.Click += OnTextFieldClicked;
            SetNativeControl(editText);

            // Focus events drive SetBorderColor so the border switches to FocusedBorderColor while
            // the element has focus.
            Element.Focused   += OnElementFocusChanged;
            Element.Unfocused += OnElementFocusChanged;

            // Initial values are applied here because property-changed notifications only cover
            // changes made after attach.
            SetTimeSpan();
            SetBorderColor();
            SetTextColor();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // This check stands apart from the else-if chain below, so Enabled is updated and the
            // IsEnabled branch further down can still redraw the border.
            if (e.PropertyName == TimePicker.IsEnabledProperty.PropertyName)
            {
                Enabled = Element.IsEnabled;
            }

            if (e.PropertyName == PelravelTimePicker.TimeSpanProperty.PropertyName)
            {
                SetTimeSpan();
            }
            else if (e.PropertyName == TimePicker.TextColorProperty.PropertyName)
            {
                SetTextColor();
            }
            else if (e.PropertyName == PelravelTimePicker.BorderColorProperty.PropertyName)
            {
                SetBorderColor();
            }
            else if (e.PropertyName == TimePicker.IsEnabledProperty.PropertyName)
            {
                SetBorderColor();
            }
            else if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                SetBorderColor();
            }
            else if (e.PropertyName == PelravelTimePicker.MinutePickerIntervalProperty.PropertyName)
            {
                // Only an already created dialog is updated; a new dialog reads
                // MinutePickerInterval itself when it is opened.
                if (_dialogFragment != null)
                {
                    _dialogFragment.MinuteInterval = Element.MinutePickerInterval;
                }
            }
        }

        private void OnTextFieldClicked(object sender, EventArgs e)
        {
            if (!Element.IsEnabled)
            {
                return;
            }

            // A missing value, or one of 24 hours or more, starts the dialog at one hour; e.g.
            // null or 25:00 opens at 1:00, while 23:30 opens at 23:30.
            var timeSpan = Element.TimeSpan ?? TimeSpan.FromHours(1);
            if (timeSpan.TotalHours >= 24)
            {
                timeSpan = TimeSpan.FromHours(1);
            }

            // The previous dialog's handlers are removed before it is replaced, so a stale dialog
            // can no longer write into the element.
            if (_dialogFragment != null)
            {
                _dialogFragment.PositiveClicked -= OnPositiveClicked;
                _dialogFragment.DiscardClicked  -= OnDiscardClicked;
            }

            _dialogFragment = new PelravelTimeSpanPickerDialog(timeSpan, Element?.Localizer, true)
                              {
                                  Title          = Element?.Localizer?.EnterTime ?? "Enter Time",
                                  MinuteInterval = Element.MinutePickerInterval,
                              };

            _dialogFragment.PositiveClicked += OnPositiveClicked;
            _dialogFragment.DiscardClicked  += OnDiscardClicked;
            // Context must be an Activity here; the cast throws for any other Context.
            _dialogFragment.Show(((Android.App.Activity)Context).FragmentManager, "TimeSpanPicker");
        }

        private void OnPositiveClicked(object obj, DialogClickEventArgs args)
        {
            // The resulting TimeSpan property change routes back through OnElementPropertyChanged
            // to SetTimeSpan, which refreshes the text.
            Element.TimeSpan = _dialogFragment.TimeSpan;
        }

        private void OnDiscardClicked(object obj, DialogClickEventArgs args)
        {
            // Discard stores a zero duration rather than null, so SetTimeSpan's HasValue check
            // passes and the field shows the GetFormat text instead of going empty.
            Element.TimeSpan = default(TimeSpan);
        }

        private void OnElementFocusChanged(object sender, FocusEventArgs e)
        {
            SetBorderColor();
        }

        private void SetTimeSpan()
        {
            var time   = Element.TimeSpan;
            var format = time.GetFormat();

            // Null yields an empty field; any value, including zero, is shown as the string from
            // GetFormat.
            Control.Text = !time.HasValue ? string.Empty : format;
        }

        private void SetBorderColor()
        {
            // Later assignments win: focused overrides disabled, and disabled overrides the normal
            // color, so a focused disabled element still gets FocusedBorderColor.
            var borderColor = Element.BorderColor;

            if (!Element.IsEnabled)
            {
                borderColor = Element.DisabledBorderColor;
            }

            if (Element.IsFocused)
            {
                borderColor = Element.FocusedBorderColor;
            }

            // Each call replaces the whole background with a new stroke-only rectangle, drawing
            // just a 5-pixel border in the chosen color.
            var shapeDrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
            shapeDrawable.Paint.Color = borderColor.ToAndroid();
            shapeDrawable.Paint.StrokeWidth = 5;
            shapeDrawable.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
            Control.SetBackground(shapeDrawable);
        }

        private void SetTextColor()
        {
            Control.SetTextColor(Element.TextColor.ToAndroid());
        }
    }
}
