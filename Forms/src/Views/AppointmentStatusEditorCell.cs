/*
 * A settings cell whose only content is a 12-point label showing the bound Subtitle.
 */
using Forms.ViewModels;
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;

namespace Forms.Views
{
    public class AppointmentStatusEditorCell : SettingsCell
    {
        protected Label InfoLabel;

        public AppointmentStatusEditorCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12
            };
            InfoLabel.SetBinding(Label.TextProperty, nameof(SettingsCellViewModel.Subtitle));
            // As a dynamic resource, the style follows any run-time change to BaseLabelStyle.
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            AddChild(InfoLabel);
        }
    }
}
