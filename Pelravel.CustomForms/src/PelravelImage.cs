using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Image drawn in TintColor; Transparent shows the image's own colours.
    /// </summary>
    public class PelravelImage : Image
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(PelravelImage), Color.Transparent);

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        /// <summary>
        /// Folder that holds the image files on platforms that keep them in one.
        /// </summary>
        public string AssetsFolder { get; set; }
    }
}
