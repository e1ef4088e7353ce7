using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    /// <summary>
    /// Button whose image is tinted with ImageColor (Default leaves the image's own colours) and
    /// that can be drawn without a border.
    /// </summary>
    public class PelravelButton : Button
    {
        public static readonly BindableProperty ImageColorProperty =
            BindableProperty.Create(nameof(ImageColor), typeof(Color), typeof(PelravelButton), Color.Default);

        public Color ImageColor
        {
            get => (Color)GetValue(ImageColorProperty);
            set => SetValue(ImageColorProperty, value);
        }

        /// <summary>
        /// Read once, when the native button is created.
        /// </summary>
        public bool HasBorder { get; set; } = true;
    }
}
