/*
 * Extends the platform TimePicker with a nullable TimeSpan bound two-way, a minute interval and
 * border colours for the normal, disabled and focused states. The duration lives in its own
 * bindable property beside the base Time property, which this class does not touch, so null can
 * stand for no value. The localizer given to the constructor is kept in a plain property.
 */
using System;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Field that shows a nullable duration and opens an hours and minutes dialog to change it.
    /// </summary>
    public class PelravelTimePicker : TimePicker
    {
        /// <summary>
        /// Null is the default and means no duration; TwoWay sends a picked value back to a bound
        /// source.
        /// </summary>
        public static readonly BindableProperty TimeSpanProperty =
            BindableProperty.Create(nameof(TimeSpan), typeof(TimeSpan?), typeof(PelravelTimePicker), null, BindingMode.TwoWay);
        /// <summary>
        /// Default 1 leaves minutes ungrouped; nothing here rejects zero or negative values.
        /// </summary>
        public static readonly BindableProperty MinutePickerIntervalProperty =
            BindableProperty.Create(nameof(MinutePickerInterval), typeof(int), typeof(PelravelTimePicker), 1);
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PelravelTimePicker), PelravelColor.Gray);
        public static readonly BindableProperty DisabledBorderColorProperty =
            BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(PelravelTimePicker), PelravelColor.LightGray);
        public static readonly BindableProperty FocusedBorderColorProperty =
            BindableProperty.Create(nameof(FocusedBorderColor), typeof(Color), typeof(PelravelTimePicker), PelravelColor.Blue);

        /// <summary>
        /// The only constructor, so every instance needs a localizer argument, though null is not
        /// refused.
        /// </summary>
        public PelravelTimePicker(IViewLocalization localizer)
        {
            Localizer = localizer;
        }

        public IViewLocalization Localizer { get; set; }

        public TimeSpan? TimeSpan
        {
            // The cast unboxes null as null, so an empty field reads as null rather than
            // TimeSpan.Zero.
            get => (TimeSpan?)GetValue(TimeSpanProperty);
            set => SetValue(TimeSpanProperty, value);
        }

        public int MinutePickerInterval
        {
            get => (int)GetValue(MinutePickerIntervalProperty);
            set => SetValue(MinutePickerIntervalProperty, value);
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
    }
}
