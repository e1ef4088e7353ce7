/*
 * Renders PelravelDateTimePicker as a non-focusable EditText that shows the element's DateTime as
 * text and opens picker dialogs when tapped. A tap opens the date dialog in Date and DateTime
 * modes, or the time dialog in Time mode. In DateTime mode, confirming the date stores it in
 * _newDate and opens the time dialog, whose confirm combines _newDate's day with the chosen hour
 * and minute. Results are rounded to MinutePickerInterval and written to Element.DateTime, whose
 * change handler reformats the text with the formatter built from the date and time format styles.
 * The border is a stroked rectangle that is recolored on focus, enabled and border-color changes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using Java.Text;
using Java.Util;
using Pelravel.CustomForms.Droid.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelDateTimePicker), typeof(Pelravel.CustomForms.Droid.PelravelDateTimePickerRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelDateTimePickerRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<PelravelDateTimePicker, EditText>
    {
        /// <summary>
        /// The dialogs currently shown, kept in fields so the button handlers can dispose them.
        /// </summary>
        private PelravelTimePickerDialog _customTimeDialog;
        private PelravelDatePickerDialog _customDateDialog;
        /// <summary>
        /// Built from the format styles by UpdateFormatter; SetDateTime needs it before it can fill
        /// the text.
        /// </summary>
        private DateFormat _formatter;

        /// <summary>
        /// Carries the day from the date step, or the starting value in Time mode, into the time
        /// step.
        /// </summary>
        private DateTime _newDate = DateTime.Now;

        public PelravelDateTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override EditText CreateNativeControl()
        {
            // Not focusable, so no keyboard opens. Clickable keeps taps reaching
            // OnTextFieldClicked.
            var textField = new EditText(Context)
            {
                Focusable = false,
                Clickable = true,
                Tag = this,
            };

            return textField;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Control != null)
                {
                    Control.Click -= OnTextFieldClicked;
                }

                if (Element != null)
                {
                    Element.Focused -= OnElementFocusChanged;
                    Element.Unfocused -= OnElementFocusChanged;
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(
            ElementChangedEventArgs<PelravelDateTimePicker> e)
        {
            base.OnElementChanged(e);

            // The control is created only once, so its Click handler is attached a single time
            // even if the element changes.
            if (Control == null)
            {
                var datetimeTextField = CreateNativeControl();
                datetimeTextField.Click += OnTextFieldClicked;
                SetNativeControl(datetimeTextField);
            }

            // The old element is unhooked so a reused renderer stops reacting to its focus
            // changes.
            if (e.OldElement != null)
            {
                e.OldElement.Focused -= OnElementFocusChanged;
                e.OldElement.Unfocused -= OnElementFocusChanged;
            }

            if (e.NewElement != null)
            {
                Element.Focused += OnElementFocusChanged;
                Element.Unfocused += OnElementFocusChanged;
                // UpdateFormatter sets _formatter and then fills the text, so it must run before
                // anything else calls SetDateTime.
                UpdateFormatter();
                SetBorderColor();
                SetTextColor();
            }
        }

        void OnElementFocusChanged(object sender, FocusEventArgs e)
        {
            SetBorderColor();
        }

        void OnTextFieldClicked(object sender, EventArgs e)
        {
            // A disabled picker ignores taps.
            if (!Element.IsEnabled)
            {
                return;
            }

            // With no value set, the dialogs start at the current date and time.
            var date = Element.DateTime.HasValue
                ? Element.DateTime.Value
                : DateTime.Now;

            if (Element.PickerMode == DateTimePickerMode.Date ||
                Element.PickerMode == DateTimePickerMode.DateTime)
            {
                ShowDatePicker(date);
            }
            else if (Element.PickerMode == DateTimePickerMode.Time)
            {
                // Time mode skips the date step, so the day to keep is taken from the starting
                // date here.
                _newDate = date;
                ShowTimePicker(date.Hour, date.Minute);
            }
        }

        private void
            ShowTimePicker(
                int hour,
                int minute)
        {
            _customTimeDialog = new PelravelTimePickerDialog(
                hour,
                minute,
                Element.ShouldDisplayTimeSpinner,
                Element.Localizer,
                Element.IsClearable)
            {
                MinutePickerInterval = Element.MinutePickerInterval,
            };

            _customTimeDialog.PositiveClicked += PositiveTimeButtonHandler;

            if (Element.IsClearable)
            {
                _customTimeDialog.DiscardClicked += ClearTimeButtonHandler;
            }

            // The Context is cast to an Activity to reach its FragmentManager, so the cast
            // requires an Activity context.
            _customTimeDialog.Show(
                ((global::Android.App.Activity) Context).FragmentManager,
                "Time Picker");
        }

        private void ShowDatePicker(DateTime dt)
        {
            _customDateDialog = new PelravelDatePickerDialog(dt,
                Element.ShouldDisplayDateSpinner,
                Element.Localizer,
                Element.IsClearable);

            _customDateDialog.PositiveClicked += PositiveDateButtonHandler;

            if (Element.IsClearable)
            {
                _customDateDialog.DiscardClicked += ClearDateButtonHandler;
            }

            _customDateDialog.Show(
                ((global::Android.App.Activity) Context).FragmentManager,
                "Date Picker");
        }

        private void CancelButtonHandler(object sender, DialogClickEventArgs e)
        {
            _customDateDialog.Dispose();
        }

        private void
            PositiveDateButtonHandler(
                object o,
                DialogClickEventArgs args)
        {
            // Only a date dialog as sender is handled.
            if (!(o is PelravelDatePickerDialog dialog))
            {
                return;
            }

            var newDate = dialog.DatePicker.DateTime.RoundToNearestInterval(
                TimeSpan.FromMinutes(Element.MinutePickerInterval));

            _customDateDialog.Dispose();
            dialog.Dispose();

            // In DateTime mode the chosen day waits in _newDate while the time dialog opens. The
            // dialog starts at the current value's hour and minute, or at now's if there is no
            // value.
            if (Element.PickerMode != DateTimePickerMode.Date)
            {
                var now = DateTime.Now;
                var hour = Element.DateTime.HasValue
                    ? Element.DateTime.Value.Hour
                    : now.Hour;
                var minute = Element.DateTime.HasValue
                    ? Element.DateTime.Value.Minute
                    : now.Minute;

                _newDate = newDate;
                ShowTimePicker(hour, minute);
            }
            else
            {
                // Date mode writes the chosen date straight to the element.
                Element.DateTime = newDate;
            }
        }

        private void
            PositiveTimeButtonHandler(
                object o,
                DialogClickEventArgs args)
        {
            var timeDialog = o as PelravelTimePickerDialog;

            var hour = timeDialog.TimePicker.GetHour();
            var minutes = timeDialog.TimePicker.GetMinute();

            // When the dialog uses interval steps, the picker's minute value is a step index and
            // is turned into minutes here; for example, index 3 with a 15-minute interval gives
            // 45.
            if (timeDialog.MinutePickerIntervalIsUsed)
            {
                minutes = minutes * timeDialog.MinutePickerInterval;
            }

            // The date comes from _newDate, which is set by the date step, or in Time mode by the
            // tap to the existing date or the current date.
            Element.DateTime = new DateTime(_newDate.Year,
                _newDate.Month,
                _newDate.Day,
                hour,
                minutes,
                0).RoundToNearestInterval(
                TimeSpan.FromMinutes(Element.MinutePickerInterval));

            // Both references point to the dialog that raised the event, and each is disposed once
            // the value has been written.
            _customTimeDialog.Dispose();
            timeDialog.Dispose();
        }

        private void
            ClearDateButtonHandler(object o, DialogClickEventArgs args)
        {
            Clear();
            _customDateDialog.Dispose();
        }

        private void
            ClearTimeButtonHandler(object o, DialogClickEventArgs args)
        {
            Clear();
            _customTimeDialog.Dispose();
        }

        void Clear()
        {
            // Guards against clearing a picker that is not marked clearable; the discard handlers
            // are attached only when it is.
            if (!Element.IsClearable)
            {
                return;
            }

            Element.DateTime = null;
        }

        protected override void OnElementPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only the first matching branch runs, and each property name matches at most one
            // branch.
            if (e.PropertyName == PelravelDateTimePicker.DateTimeProperty.PropertyName)
            {
                SetDateTime();
            }
            else if (e.PropertyName ==
                     PelravelDateTimePicker.TextColorProperty.PropertyName)
            {
                SetTextColor();
            }
            else if (e.PropertyName ==
                     PelravelDateTimePicker.BorderColorProperty.PropertyName ||
                     e.PropertyName ==
                     VisualElement.IsEnabledProperty.PropertyName ||
                     e.PropertyName ==
                     VisualElement.IsFocusedProperty.PropertyName)
            {
                SetBorderColor();
            }
            else if (e.PropertyName ==
                         PelravelDateTimePicker.DateFormatStyleProperty.PropertyName
                     ||
                     e.PropertyName ==
                         PelravelDateTimePicker.TimeFormatStyleProperty.PropertyName)
            {
                UpdateFormatter();
            }
        }

        private void UpdateFormatter()
        {
            _formatter =
                Element.DateFormatStyle.GetNativeFormatter(
                    Element.TimeFormatStyle);
            SetDateTime();
        }

        private void SetDateTime()
        {
            // A null value shows an empty field.
            if (Element.DateTime == null)
            {
                Control.Text = string.Empty;
            }
            else
            {
                // The shown value is rounded to the interval too, so a stored value that is off
                // the interval appears rounded.
                var date = Element.DateTime.Value.RoundToNearestInterval(
                        TimeSpan.FromMinutes(Element.MinutePickerInterval))
                    .ToJavaDate();
                Control.Text = _formatter.Format(date);
            }
        }

        private void SetBorderColor()
        {
            var color = Element.BorderColor;
            // Later checks overwrite earlier ones, so focus takes priority over disabled, and
            // disabled over the normal border color.
            if (!Element.IsEnabled)
            {
                color = Element.DisabledBorderColor;
            }

            if (Element.IsFocused)
            {
                color = Element.FocusedBorderColor;
            }

            using (var borderColor =
                new ShapeDrawable(new RectShape()))
            {
                borderColor.Paint.Color = color.ToAndroid();
                // The stroke width is 5 raw pixels and is not scaled by density.
                borderColor.Paint.StrokeWidth = 5f;
                borderColor.Paint.SetStyle(Paint.Style.Stroke);
                Control.SetBackground(borderColor);
            }
        }

        void SetTextColor()
        {
            Control.SetTextColor(Element.TextColor.ToAndroid());
        }
    }
}
