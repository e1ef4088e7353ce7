/*
 * Builds an hours-and-minutes picker dialog on top of PelravelBasePickerDialog from two
 * NumberPickers, with minutes shown in steps of MinuteInterval. GetContentView creates both
 * pickers from the stored TimeSpan, ranges and scale factor, so MinuteInterval and the range
 * fields must be set before the content view is built. While the pickers exist, TimeSpan is read
 * straight from them; OnValueChange keeps the hour picker in step when the minute wheel wraps.
 * Discarding the dialog sets both pickers back to zero.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Pelravel.Localization.Interfaces;

namespace Pelravel.CustomForms.Droid.Dialogs
{
    /// <summary>
    /// Android wrapper to display a plain timespan dialog
    /// </summary>
    internal class PelravelTimeSpanPickerDialog : PelravelBasePickerDialog, NumberPicker.IOnValueChangeListener
    {
        private string _title = string.Empty;
        /// <summary>
        /// Title of the dialog
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                // Updates the title of a dialog that is already showing; before then, only the
                // field is stored.
                _dialog?.SetTitle(_title);
            }
        }

        /// <summary>
        /// Minute step. It divides 59 and the initial minutes in SetUpMinutePicker, so it must be
        /// nonzero by the time the content view is created.
        /// </summary>
        int _minuteInterval = 1;
        /// <summary>
        /// Indicates how far apart the minutes for the Timespan should be.
        /// </summary>
        public int MinuteInterval
        {
            get => _minuteInterval;
            set => _minuteInterval = value;
        }
        /// <summary>
        /// Multiplier applied to both pickers' ScaleX and ScaleY, derived from the requested text
        /// size.
        /// </summary>
        float _scaleFactor;
        int _maxHour = 23;
        int _minHour = 0;
        int _maxMinute = 59;
        int _minMinute = 0;
        NumberPicker _hourPicker;
        NumberPicker _minutePicker;

        private TimeSpan _timeSpan;
        public TimeSpan TimeSpan
        {
            get
            {
                if (_hourPicker == null || _minutePicker == null)
                    return _timeSpan;
                // The minute picker holds an index rather than minutes, so it is multiplied back
                // by the interval: hour 2, index 3 and interval 15 give 2:45.
                return TimeSpan.FromHours(_hourPicker.Value).Add(TimeSpan.FromMinutes(_minutePicker.Value * _minuteInterval));
            }
            set
            {
                // Stored value is only returned before the pickers are created; afterwards the
                // getter ignores it.
                _timeSpan = value;
            }
        }

        public PelravelTimeSpanPickerDialog() : this(TimeSpan.FromHours(1))
        {
        }

        public PelravelTimeSpanPickerDialog(TimeSpan timeSpan, bool clearable = true) : this(timeSpan, null, clearable)
        {
        }

        /// <summary>
        /// Uses the full 0–23 hour and 0–59 minute ranges and a text size of 15.6, which gives a
        /// scale factor of 1.3.
        /// </summary>
        public PelravelTimeSpanPickerDialog(
            TimeSpan timeSpan,
            IViewLocalization localization,
            bool clearable = true)
            : this(timeSpan, 0, 23, 0, 59, localization, 15.6f, clearable)
        {
        }

        public PelravelTimeSpanPickerDialog(
                TimeSpan timeSpan,
                int minHour,
                int maxHour,
                int minMinute,
                int maxMinute,
                IViewLocalization localization,
                float textSize,
                bool clearable = true) : base(true, localization, clearable)
        {
            _minHour = minHour;
            _maxHour = maxHour;
            _minMinute = minMinute;
            _maxMinute = maxMinute;
            _timeSpan = timeSpan;
            // Text size is taken relative to 12, so 12 leaves the pickers unscaled.
            _scaleFactor = textSize / 12;
        }

        protected override View GetContentView(Context context)
        {
            // Undefined and portrait orientations stack each label above its picker and place the
            // two groups side by side; landscape does the reverse.
            var firstOrientation = context.Resources.Configuration.Orientation <= Android.Content.Res.Orientation.Portrait
                ? Orientation.Vertical
                : Orientation.Horizontal;
            var secondOrientation = firstOrientation == Orientation.Vertical
                ? Orientation.Horizontal
                : Orientation.Vertical;

            View hourLayout = SetUpHourPicker(context, firstOrientation, 20);
            View minuteLayout = SetUpMinutePicker(context, firstOrientation, 20);

            _layout = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent),
                Orientation = secondOrientation,
                ShowDividers = ShowDividers.Middle
            };

            _layout.SetPadding(40, 0, 40, 0);
            _layout.SetGravity(GravityFlags.Center);
            _layout.AddView(hourLayout);
            _layout.AddView(minuteLayout);

            return _layout;
        }

        private View SetUpMinutePicker(Context context, Orientation orientation, float textSize = 20)
        {
            _minutePicker = new NumberPicker(Activity)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent),
                MaxValue = _maxMinute,
                MinValue = _minMinute,
                DescendantFocusability = DescendantFocusability.BlockDescendants,
                ScaleX = _scaleFactor,
                ScaleY = _scaleFactor,
            };

            // MaxValue becomes the last index rather than a minute count, overriding the
            // initializer: interval 15 gives 59 / 15 = 3, showing 00, 15, 30 and 45.
            _minutePicker.MaxValue = 59 / _minuteInterval;
            _minutePicker.SetDisplayedValues(GetDisplayedValuesForInterval(_minuteInterval, _minutePicker.MaxValue));
            // Minutes are rounded down to an index: 40 minutes with interval 15 select index 2,
            // shown as 30.
            _minutePicker.Value = _timeSpan.Minutes / MinuteInterval;
            _minutePicker.SetOnValueChangedListener(this);
            // Wrapping starts disabled unless the minute wheel already sits on its last entry.
            _minutePicker.WrapSelectorWheel = _minutePicker.Value == _minutePicker.MaxValue ? true : false;

            var minuteLabel = new TextView(Activity)
            {
                Text = _localizer?.Minutes ?? "Minutes",
                Gravity = GravityFlags.Center,
                TextSize = textSize
            };

            var layout = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    0,
                    ViewGroup.LayoutParams.WrapContent,
                    1) { LeftMargin = 40 },
                Orientation = orientation
            };

            layout.AddView(minuteLabel);
            layout.AddView(_minutePicker);

            return layout;
        }

        private View SetUpHourPicker(Context context, Orientation orientation, float textSize = 20)
        {
            _hourPicker = new NumberPicker(Activity)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.WrapContent),
                MaxValue = _maxHour,
                MinValue = _minHour,
                Value = (int)_timeSpan.TotalHours,
                DescendantFocusability = DescendantFocusability.BlockDescendants,
                WrapSelectorWheel = false,
                ScaleX = _scaleFactor,
                ScaleY = _scaleFactor,
            };

            _hourPicker.SetOnValueChangedListener(this);

            var hourLabel = new TextView(Activity)
            {
                Text = _localizer?.Hours ?? "Hours",
                Gravity = GravityFlags.Center,
                TextSize = textSize
            };

            var layout = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(
                    0,
                    ViewGroup.LayoutParams.WrapContent,
                    1) { RightMargin = 40 },
                Orientation = orientation,
                DividerPadding = 5
            };

            layout.AddView(hourLabel);
            layout.AddView(_hourPicker);

            return layout;
        }

        protected override void DiscardButtonHandler(object sender, DialogClickEventArgs dialogClickEventArgs)
        {
            // Pickers are zeroed before the base handler runs.
            this.Reset();
            base.DiscardButtonHandler(sender, dialogClickEventArgs);
        }

        public void OnValueChange(NumberPicker picker, int oldVal, int newVal)
        {
            // The stored value is set before any hour adjustment below, but the getter reads the
            // pickers directly while they exist, so it still reflects that adjustment.
            this.TimeSpan = TimeSpan.FromMinutes(_minutePicker.Value * _minuteInterval).Add(TimeSpan.FromHours(_hourPicker.Value));
            // Wrapping stays off at the minimum hour, so the wheel cannot roll from 00 back to the
            // last entry there, unless the wheel has just stepped onto its last entry.
            if (picker == _minutePicker)
            {
                // The wrapping selector wheel is hidden when the received hour is 0 so it's not possible to display 
                // a value of 23hours and 59minutes
                _minutePicker.WrapSelectorWheel = _hourPicker.Value != _minHour || (oldVal == _minutePicker.MaxValue - 1 && newVal == _minutePicker.MaxValue);

                // Manually updating position of hour picker in order to have the correct repartition instead of having an automatic 
                // reset of minutes picker to its minimum value as soon as it reaches its max value.
                if (oldVal == _minMinute && newVal == _minutePicker.MaxValue && _hourPicker.Value != _minHour)
                    _hourPicker.Value -= 1;
                else if (newVal == _minMinute && oldVal == _minutePicker.MaxValue)
                {
                    // Rolling forward from the last minute entry to 00 carries into the hour: 1:45
                    // with interval 15 becomes 2:00. Rolling backward from 00 to the last entry
                    // borrows an hour instead, unless the hour is already at its minimum.
                    _hourPicker.Value += 1;
                    _minutePicker.WrapSelectorWheel = true;
                }
            }
            else if (picker == _hourPicker)
            {
                // Leaving the minimum hour lets the minute wheel wrap again.
                if (oldVal == _minHour && newVal != _minHour)
                    _minutePicker.WrapSelectorWheel = true;

                // Returning to the minimum hour disables wrapping, unless the minute wheel is on
                // its last entry, where it must still be able to roll forward.
                if (newVal == _minHour && _minutePicker.Value != _minutePicker.MaxValue)
                    _minutePicker.WrapSelectorWheel = false;
            }
        }

        public void Reset()
        {
            if (_minutePicker != null)
            {
                // Index 0 is the first minute entry, 00.
                _minutePicker.Value = 0;
            }
            if (_hourPicker != null)
            {
                _hourPicker.Value = 0;
            }
        }

        /// <summary>
        /// Builds one two-digit label per index, from 0 to maxValue: interval 15 and maxValue 3
        /// give 00, 15, 30 and 45, matching the picker's index range.
        /// </summary>
        private static string[] GetDisplayedValuesForInterval(int interval, int maxValue)
        {
            var displayedValues = new System.Collections.Generic.List<string>();
            for (int i = 0; i < (maxValue + 1); i++)
            {
                displayedValues.Add((i * interval).ToString("D2"));
            }
            return displayedValues.ToArray();
        }
    }
}
