/*
 * Read-only settings row: the Title comes from SettingsCell, and below it the view model's
 * Subtitle appears in a small label styled by BaseLabelStyle.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class RolesRightsViewerCell : SettingsCell
    {
        protected Label InfoLabel;

        public RolesRightsViewerCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            AddChild(InfoLabel);
        }
    }
}
