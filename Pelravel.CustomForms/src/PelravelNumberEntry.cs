/*
 * Number entry whose upper and lower bounds, decimal precision and sign flag are bindable values
 * stored on the control. The class only declares and exposes them, so any checking of typed input
 * against them happens in code that reads these properties.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Adds bounds, decimal precision and a sign flag to PelravelEntry; nothing here checks that Min
    /// is at most Max.
    /// </summary>
    public class PelravelNumberEntry: PelravelEntry
    {
        /// <summary>
        /// Max, Min and DecimalPrecision default to null, which leaves each one unset; their
        /// nullable types also let a binding clear a value later.
        /// </summary>
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(
                nameof(Max),
                typeof(double?),
                typeof(PelravelNumberEntry),
                null,
                BindingMode.TwoWay);
        public static readonly BindableProperty MinProperty =
            BindableProperty.Create(
                nameof(Min),
                typeof(double?),
                typeof(PelravelNumberEntry),
                null,
                BindingMode.TwoWay);
        public static readonly BindableProperty DecimalPrecisionProperty =
            BindableProperty.Create(
                nameof(DecimalPrecision),
                typeof(int?),
                typeof(PelravelNumberEntry),
                null,
                BindingMode.TwoWay);
        /// <summary>
        /// Unlike the three nullable settings, this one starts with a definite value: true.
        /// </summary>
        public static readonly BindableProperty AllowNegativeValueProperty =
            BindableProperty.Create(
                nameof(AllowNegativeValue),
                typeof(bool),
                typeof(PelravelNumberEntry),
                true,
                BindingMode.TwoWay);

        public bool AllowNegativeValue
        {
            get => (bool)GetValue(AllowNegativeValueProperty);
            set => SetValue(AllowNegativeValueProperty, value);
        }

        /// <summary>
        /// Typed as double?, so a binding can supply any double, including a value below Min.
        /// </summary>
        public double? Max
        {
            get => (double?)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public double? Min
        {
            get => (double?)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        public int? DecimalPrecision
        {
            get => (int?)GetValue(DecimalPrecisionProperty);
            set => SetValue(DecimalPrecisionProperty, value);
        }
    }
}
