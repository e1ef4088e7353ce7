/*
 * Settings row that puts the Subtitle text beside a switch bound to IsSalesModeEnabled. The
 * horizontal layout lets the label fill the width and keeps the switch at the end.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class SalesModeCell : SettingsCell
    {
        protected Label InfoLabel;
        protected PelravelSwitch SalesModeSwitch;

        public SalesModeCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            InfoLabel.SetBinding(Label.TextProperty, "Subtitle");
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            SalesModeSwitch = new PelravelSwitch { HorizontalOptions = LayoutOptions.End };
            // IsToggled binds two-way by default, so the switch both shows and sets
            // IsSalesModeEnabled on the view model.
            SalesModeSwitch.SetBinding(Switch.IsToggledProperty, "IsSalesModeEnabled");

            StackLayout statusLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { InfoLabel, SalesModeSwitch }
            };

            AddChild(statusLayout);
        }
    }
}
