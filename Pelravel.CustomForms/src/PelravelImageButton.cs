/*
 * Button subclass that adds one bindable string, ActiveImage, which defaults to empty and binds
 * two-way.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public class PelravelImageButton : Button
    {
        /// <summary>
        /// Only stored here; no code in this class reads ActiveImage.
        /// </summary>
        public static readonly BindableProperty ActiveImageProperty =
             BindableProperty.Create(
                nameof(ActiveImage),
                typeof(string),
                typeof(PelravelImageButton),
                string.Empty,
                BindingMode.TwoWay);
        
        public string ActiveImage
        {
            get => (string)GetValue(ActiveImageProperty);
            set => SetValue(ActiveImageProperty, value);
        }

    }
}
