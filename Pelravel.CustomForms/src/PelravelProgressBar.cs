using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Progress bar drawn in TintColor; Default keeps the platform colour.
    /// </summary>
    public class PelravelProgressBar : ProgressBar
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(PelravelProgressBar), Color.Default);

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}
