using System;
using Android.Views;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Pelravel.Localization.Interfaces;
using Android.Content.Res;
using Android.Text.Format;

#pragma warning disable 618

namespace Pelravel.CustomForms.Droid.Dialogs
{
    /// <summary>
    /// Model TimePicker layout xml and associated reference logic after
    /// DatePicker implementation. Note that Android TimePickers have different
    /// backing implementations by version, so the minute picker interval can
    /// only be applied when a suitable minute NumberPicker is found within the control.
    /// </summary>
    /// <seealso cref="Android.App.DialogFragment" />
    internal class PelravelTimePickerDialog : PelravelBasePickerDialog
    {
        #region Fields

        public TimePicker TimePicker { get; private set; }
        /// <summary>
        /// Must be set before the dialog is created. A value of 1 or less leaves the minute picker
        /// untouched.
        /// </summary>
        public int MinutePickerInterval { get; set; }
        /// <summary>
        /// True only when the interval was applied. The minute NumberPicker's value is then an
        /// index into the steps: with 15, index 2 shows "30".
        /// </summary>
        public bool MinutePickerIntervalIsUsed { get; private set; } = false;

        private int _hour;
        private int _minute;

        #endregion

        #region Lifecycle

        /// <summary>
        /// Defaults to 00:00 with the clock-style layout and a Clear button.
        /// </summary>
        public PelravelTimePickerDialog() : this(0, 0, false, null, true)
        {
        }

        public PelravelTimePickerDialog(int hour, int minute, bool clearable = true) : this(hour, minute, false, null, clearable)
        {
        }

        public PelravelTimePickerDialog(int hour, int minute, bool displaySpinner, bool clearable = true) : this(hour, minute, displaySpinner, null, clearable)
        {
        }

        public PelravelTimePickerDialog(int hour, int minute, bool displaySpinner, IViewLocalization localization, bool clearable = true) : base(displaySpinner, localization, clearable)
        {
            _hour = hour;
            _minute = minute;
        }

        #endregion

        #region Methods

        /// <summary>
        /// This MethodsModeled after DatePickerDialog.  See comment above PelravelTimePickerDialog class above.
        /// </summary>
        /// <param name="context">The Activities Context.</param>
        /// <returns>Returns a derivation of LinearLayout that contains the content of the custom dialog view.</returns>
        protected override Android.Views.View GetContentView(Android.Content.Context context)
        {
            var orientation = (context.Resources.Configuration.Orientation <= Android.Content.Res.Orientation.Portrait) ?
                Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;

            var viewId = (_displaySpinner) ?
                Resource.Layout.SpinnerTimePickerLayout : Resource.Layout.TimePickerLayout;

            _layout = (LinearLayout)LayoutInflater.From(context).Inflate(viewId, null);
            _layout.Orientation = orientation;
            TimePicker = _layout.FindViewById<TimePicker>(Resource.Id.timePicker);
            TimePicker.SetHour(_hour);
            TimePicker.SetMinute(_minute);
            // Follows the device's 12/24-hour setting.
            var Is24Hour = DateFormat.Is24HourFormat(context);   // NOTE: this can be overridden by api call and the system device flag is not always accurate to what daily use of the device will be.
            TimePicker.SetIs24HourView(new Java.Lang.Boolean(Is24Hour));

            // Applied after the initial hour and minute are set.
            if (MinutePickerInterval > 1)
            {
                MinutePickerIntervalIsUsed = TimePickerHelper.SetMinutePickerInterval(TimePicker, MinutePickerInterval);
                if (MinutePickerIntervalIsUsed)
                    TimePicker.SetMinute(_minute / MinutePickerInterval);
            }

            return _layout;
        }

        #endregion
    }
#pragma warning restore 618

    #region Helpers

    /// <summary>
    /// Finds the minute NumberPicker inside a TimePicker and shows only every n-th minute.
    /// </summary>
    internal static class TimePickerHelper
    {
        /// <summary>
        /// Returns false and changes nothing when no NumberPicker with MaxValue 59 is found.
        /// Requires interval ≥ 1; the caller only passes values above 1.
        /// </summary>
        public static bool SetMinutePickerInterval(ViewGroup _timePicker, int interval)
        {
            var minuteNumberPicker = GetMinutePicker(_timePicker);

            if (minuteNumberPicker == null)
            {
                return false;
            }

            // Number of steps minus one. Interval 15: 59 / 15 = 3, so 00, 15, 30, 45. Interval 7:
            // 8, so 00 through 56. Above 59 only "00" remains.
            minuteNumberPicker.MaxValue = 59 / interval;
            // NumberPicker needs at least MaxValue − MinValue + 1 displayed values. Setting
            // MaxValue first keeps the range no larger than this array, which assumes MinValue is
            // 0.
            minuteNumberPicker.SetDisplayedValues(GetDisplayedValuesForInterval(interval, minuteNumberPicker.MaxValue));
            // Lets the wheel roll from the last step back to 00.
            minuteNumberPicker.WrapSelectorWheel = true;

            return true;
        }



        static string[] GetDisplayedValuesForInterval(int interval, int maxValue)
        {
            var displayedValues = new System.Collections.Generic.List<string>();

            // Produces maxValue + 1 labels, zero-padded by "D2": 5 becomes "05".
            for (int i = 0; i < maxValue + 1; i++)
                displayedValues.Add((i * interval).ToString("D2"));

            return displayedValues.ToArray();
        }

        /// <summary>
        /// In the interest of simplicity the following method is limited in approach and defensive logic, however should be sufficient to resolve the minute
        /// interval number picker even considering conventional future updates including if Android chooses to move from Number Picker controls to something
        /// else (like the Container\Control\Picker\Wheel construction common in IOS as another example of underlying changes to control the outer TimePicker)
        /// as it simply recursively traverses down the view in an effort to seek out any  NumberPicker with a range of 0-59 (the minute interval) and otherwise
        /// returns null without special handling.  If Android makes the MinuteNumerPicker equal to another value OR the enclosing TimePicker adds a NumberPicker
        /// that is not for Minutes and first in the traversal then there would definitely be issues with this approach as written.
        /// </summary>
        /// <param name="_timePicker">The root (or whatever base view) in which to search via recursion.</param>
        /// <returns>If found returns the view otherwise returns null.</returns>
        static NumberPicker GetMinutePicker(ViewGroup _timePicker)
        {
            // Depth-first search; the first NumberPicker with MaxValue 59 wins, even if it is not
            // the minute picker.
            for (var i = 0; i < _timePicker.ChildCount; i++)
            {
                var view = _timePicker.GetChildAt(i);

                if (view is NumberPicker && ((NumberPicker)view).MaxValue == 59)
                    return (NumberPicker)view;

                if (view is ViewGroup)
                {
                    var childTestView = GetMinutePicker((ViewGroup)view);

                    if (childTestView != null)
                        return childTestView;
                }

            }

            return null;
        }
    }

    #endregion
}
