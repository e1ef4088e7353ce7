/*
 * ImageCell subclass with a bindable ShowDisclosure flag that is false by default and binds
 * two-way.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public class PelravelImageCell: ImageCell
    {
        public static readonly BindableProperty ShowDisclosureProperty =
            BindableProperty.Create(
                nameof(ShowDisclosure),
                typeof(bool),
                typeof(PelravelImageCell),
                false,
                BindingMode.TwoWay);

        /// <summary>
        /// This class only stores the flag; nothing here acts on it.
        /// </summary>
        public bool ShowDisclosure
        {
            get => (bool)GetValue(ShowDisclosureProperty);
            set => SetValue(ShowDisclosureProperty, value);
        }
    }
}
