/*
 * Base for the settings rows. It binds the inherited DisplayName label to the view model's Title
 * and styles it, so each subclass adds only its own content.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public abstract class SettingsCell : Controls.CustomCellBase
    {
        public SettingsCell()
        {
            DisplayName.SetBinding(Label.TextProperty, "Title");
            DisplayName.SetDynamicResource(StyleProperty, "BaseLabelStyle");
        }
    }
}
