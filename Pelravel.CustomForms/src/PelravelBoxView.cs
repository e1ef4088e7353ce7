/*
 * Extends BoxView with a bindable border colour and thickness and with its own corner radius; the
 * class itself only stores these values through bindable properties.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Box with a border; CornerRadius is one radius for all corners, in device-independent units.
    /// </summary>
    public class PelravelBoxView : BoxView
    {
        /// <summary>
        /// The border defaults to transparent with a thickness of 0.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(PelravelBoxView), Color.Transparent);
        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(PelravelBoxView), 0);
        /// <summary>
        /// The new keyword hides BoxView's CornerRadius with a single double, written as 0.0 so the
        /// default matches the declared type.
        /// </summary>
        public static new readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(PelravelBoxView), 0.0);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public new double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
