/*
 * Settings row that puts the Subtitle text beside a switch bound to UseOptionsAndSettings. They
 * are laid out horizontally, so the label fills the width and pushes the switch to the end.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class OptionsSettingsCell : SettingsCell
    {
        protected Label InfoLabel;
        protected PelravelSwitch OptionsSettingsSwitch;

        public OptionsSettingsCell() : base()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            OptionsSettingsSwitch = new PelravelSwitch { HorizontalOptions = LayoutOptions.End };
            // IsToggled binds two-way by default, so flipping the switch writes
            // UseOptionsAndSettings back to the view model.
            OptionsSettingsSwitch.SetBinding(Switch.IsToggledProperty, "UseOptionsAndSettings");

            StackLayout statusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { InfoLabel, OptionsSettingsSwitch }
            };

            AddChild(statusLayout);
        }
    }
}
