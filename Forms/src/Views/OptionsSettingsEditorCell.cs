/*
 * Settings row that shows the bound Title through SettingsCell and, below it, the view model's
 * Subtitle in a small label styled by the BaseLabelStyle resource.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class OptionsSettingsEditorCell : SettingsCell
    {
        protected Label InfoLabel;

        public OptionsSettingsEditorCell()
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
