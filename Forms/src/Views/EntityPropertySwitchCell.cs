/*
 * A property cell holding a single end-aligned switch whose enabled state is bound to "IsEnabled"
 * and whose toggled state is bound to "Value".
 */
using Pelravel.CustomForms;

using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertySwitchCell : CustomPropertyCellBase
    {
        protected PelravelSwitch Switcher;
        public EntityPropertySwitchCell()
        {
            Switcher = new PelravelSwitch()
            {
                HorizontalOptions = LayoutOptions.End
            };
            Switcher.SetBinding(VisualElement.IsEnabledProperty,
                                "IsEnabled");
            Switcher.SetBinding(Switch.IsToggledProperty,
                                 "Value");

            AddChild(Switcher);
        }
    }
}
