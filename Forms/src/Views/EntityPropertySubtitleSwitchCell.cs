/*
 * A property cell that shows a subtitle label and a switch side by side in one horizontal row. The
 * switch's enabled state comes from "IsEnabled" and its toggled state from "Value", and the
 * label's text from "Subtitle".
 */
using Pelravel.CustomForms;

using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertySubtitleSwitchCell : CustomPropertyCellBase
    {
        protected PelravelSwitch Switcher;
        protected Label SubtitleLabel;
        
        public EntityPropertySubtitleSwitchCell()
        {
            Switcher = new PelravelSwitch()
            {
                HorizontalOptions = LayoutOptions.End
            };
            Switcher.SetBinding(VisualElement.IsEnabledProperty,
                                "IsEnabled");
            Switcher.SetBinding(Switch.IsToggledProperty,
                                 "Value");
            // StartAndExpand lets the label take the free width, which keeps the switch at the
            // row's end.
            SubtitleLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            SubtitleLabel.SetBinding(Label.TextProperty, "Subtitle");

            StackLayout _stackLayout = new StackLayout(){ Orientation = StackOrientation.Horizontal, Spacing = 5, HorizontalOptions = LayoutOptions.FillAndExpand};
            _stackLayout.Children.Add(SubtitleLabel);
            _stackLayout.Children.Add(Switcher);

            AddChild(_stackLayout);
        }
    }
}
