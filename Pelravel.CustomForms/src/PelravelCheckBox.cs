/*
 * Holds a check box's state as three bindable properties, so each can be set from XAML, styled or
 * bound, and raises change notification; the class adds no logic beyond storing the values.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Check box tinted with TintColor while enabled and DisabledTintColor otherwise; a tap on the
    /// native box writes IsChecked back.
    /// </summary>
    public class PelravelCheckBox : View
    {
        /// <summary>
        /// Two-way by default, so even a binding without an explicit mode copies a changed
        /// IsChecked back to its source; unchecked until set.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(PelravelCheckBox), false, BindingMode.TwoWay);
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(PelravelCheckBox), PelravelColor.Blue);
        /// <summary>
        /// Replaces TintColor while IsEnabled is false; both tints default to fixed PelravelColor
        /// values.
        /// </summary>
        public static readonly BindableProperty DisabledTintColorProperty =
            BindableProperty.Create(nameof(DisabledTintColor), typeof(Color), typeof(PelravelCheckBox), PelravelColor.DarkGray);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        public Color DisabledTintColor
        {
            get => (Color)GetValue(DisabledTintColorProperty);
            set => SetValue(DisabledTintColorProperty, value);
        }
    }
}
