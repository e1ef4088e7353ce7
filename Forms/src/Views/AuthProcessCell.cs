/*
 * Builds a settings row with a subtitle label next to a toggle switch. Both are bound by property
 * name to the cell's binding context: the label to Subtitle and the switch to UseNewAuthProcess.
 * The two sit in one horizontal stack that is passed to AddChild.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using SettingsDataItem = Forms.ViewModels.AuthProcessCellViewModel;

namespace Forms.Views
{
    public class AuthProcessCell : SettingsCell
    {
        protected Label InfoLabel;
        protected PelravelSwitch TesterModeSwitch;

        public AuthProcessCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
            };
            InfoLabel.SetBinding(Label.TextProperty, nameof(SettingsDataItem.Subtitle));
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            TesterModeSwitch = new PelravelSwitch
            {
                HorizontalOptions = LayoutOptions.End
            };
            // Switch.IsToggled binds two-way by default, so flipping the switch writes the new
            // value back to UseNewAuthProcess.
            TesterModeSwitch.SetBinding(Switch.IsToggledProperty, nameof(SettingsDataItem.UseNewAuthProcess));

            AddChild(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { InfoLabel, TesterModeSwitch }
            });
        }
    }
}
