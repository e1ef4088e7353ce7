/*
 * Describes a date and time field through bindable properties: a nullable DateTime bound two-way,
 * a clearing option, a minute interval, a text colour, border colours for the normal, disabled and
 * focused states, and separate format styles for the date and time parts. The picker mode and
 * optional localizer arrive through the constructors. Those two and the spinner flags are plain
 * properties rather than bindable ones, so bindings and styles can't target them and changing them
 * raises no notification.
 */
using System;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Field that shows a nullable DateTime in the chosen format styles and opens date and/or time
    /// dialogs, as PickerMode says, to change it.
    /// </summary>
    public class PelravelDateTimePicker : View
    {
        /// <summary>
        /// Null is both the default and the value for nothing chosen; TwoWay lets a value picked in
        /// the dialog flow back to a bound source without the binding asking for it.
        /// </summary>
        public static readonly BindableProperty DateTimeProperty =
            BindableProperty.Create(nameof(DateTime), typeof(DateTime?), typeof(PelravelDateTimePicker), null, BindingMode.TwoWay);
        /// <summary>
        /// Defaults to true, so clearing stays allowed unless it is turned off.
        /// </summary>
        public static readonly BindableProperty IsClearableProperty =
            BindableProperty.Create(nameof(IsClearable), typeof(bool), typeof(PelravelDateTimePicker), true);
        /// <summary>
        /// Minutes are rounded to this interval; it must be above zero.
        /// </summary>
        public static readonly BindableProperty MinutePickerIntervalProperty =
            BindableProperty.Create(nameof(MinutePickerInterval), typeof(int), typeof(PelravelDateTimePicker), 1);
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(PelravelDateTimePicker), Color.Black);
        /// <summary>
        /// The three border colours are stored separately so the border can follow enabled and
        /// focus state without rebinding; defaults come from the PelravelColor palette.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PelravelDateTimePicker), PelravelColor.Gray);
        public static readonly BindableProperty DisabledBorderColorProperty =
            BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(PelravelDateTimePicker), PelravelColor.LightGray);
        public static readonly BindableProperty FocusedBorderColorProperty =
            BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(PelravelDateTimePicker), PelravelColor.Blue);
        /// <summary>
        /// Date and time parts use separate styles, both Short by default, so one can change
        /// without the other.
        /// </summary>
        public static readonly BindableProperty DateFormatStyleProperty =
            BindableProperty.Create(nameof(DateFormatStyle), typeof(AbstractFormatStyle), typeof(PelravelDateTimePicker), AbstractFormatStyle.Short);
        public static readonly BindableProperty TimeFormatStyleProperty =
            BindableProperty.Create(nameof(TimeFormatStyle), typeof(AbstractFormatStyle), typeof(PelravelDateTimePicker), AbstractFormatStyle.Short);

        /// <summary>
        /// Chains with a null localizer, so Localizer stays null unless it is set later through its
        /// property.
        /// </summary>
        public PelravelDateTimePicker(DateTimePickerMode pickerMode) : this(null, pickerMode)
        {
        }

        /// <summary>
        /// Stores both values as given; nothing here checks localizer for null or validates
        /// pickerMode.
        /// </summary>
        public PelravelDateTimePicker(IViewLocalization localizer, DateTimePickerMode pickerMode)
        {
            Localizer = localizer;
            PickerMode = pickerMode;
        }

        public DateTimePickerMode PickerMode { get; set; }

        public IViewLocalization Localizer { get; set; }

        /// <summary>
        /// Both spinner flags default to false.
        /// </summary>
        public bool ShouldDisplayDateSpinner { get; set; }

        public bool ShouldDisplayTimeSpinner { get; set; }

        public DateTime? DateTime
        {
            // The cast unboxes null as null, so an unset picker reads as null rather than
            // DateTime.MinValue.
            get => (DateTime?)GetValue(DateTimeProperty);
            set => SetValue(DateTimeProperty, value);
        }

        public bool IsClearable
        {
            get => (bool)GetValue(IsClearableProperty);
            set => SetValue(IsClearableProperty, value);
        }

        public int MinutePickerInterval
        {
            // The default of 1 leaves minutes unchanged, since every minute is a multiple of 1;
            // the setter does no range check, so keeping the value above zero is up to whoever
            // sets it.
            get => (int)GetValue(MinutePickerIntervalProperty);
            set => SetValue(MinutePickerIntervalProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color DisabledBorderColor
        {
            get => (Color)GetValue(DisabledBorderColorProperty);
            set => SetValue(DisabledBorderColorProperty, value);
        }

        public Color FocusedBorderColor
        {
            get => (Color)GetValue(FocusedBorderColorProperty);
            set => SetValue(FocusedBorderColorProperty, value);
        }

        public AbstractFormatStyle DateFormatStyle
        {
            get => (AbstractFormatStyle)GetValue(DateFormatStyleProperty);
            set => SetValue(DateFormatStyleProperty, value);
        }

        public AbstractFormatStyle TimeFormatStyle
        {
            get => (AbstractFormatStyle)GetValue(TimeFormatStyleProperty);
            set => SetValue(TimeFormatStyleProperty, value);
        }
    }
}
