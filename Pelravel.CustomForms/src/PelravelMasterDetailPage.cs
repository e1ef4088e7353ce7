/*
 * Master-detail page that starts with a one-space Title and carries a bindable HideToolbar flag,
 * false by default.
 */
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public class PelravelMasterDetailPage : MasterDetailPage
    {
        public PelravelMasterDetailPage()
        {
            Title = " ";
        }

        public static readonly BindableProperty HideToolbarProperty =
            BindableProperty.Create(
                nameof(HideToolbar),
                typeof(bool),
                typeof(PelravelMasterDetailPage),
                false,
                BindingMode.TwoWay);

        /// <summary>
        /// With no access modifier this property is private, so other code must read or set the
        /// flag through HideToolbarProperty.
        /// </summary>
        bool HideToolbar
        {
            get => (bool)GetValue(HideToolbarProperty);
            set => SetValue(HideToolbarProperty, value);
        }
    }
}
