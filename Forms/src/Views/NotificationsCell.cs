/*
 * Adds a small label showing the bound item's Subtitle beneath the Title that the SettingsCell
 * base binds.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    /// <summary>
    /// Settings row for notifications that shows the bound Subtitle.
    /// </summary>
    public class NotificationsCell : SettingsCell
    {
        protected Label InfoLabel;

        public NotificationsCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            // Applied as a dynamic resource, so replacing BaseLabelStyle in the resources later
            // restyles the label.
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            AddChild(InfoLabel);
        }
    }
}
