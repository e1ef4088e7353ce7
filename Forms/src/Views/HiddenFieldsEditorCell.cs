/*
 * Builds a settings row that holds a single size-12 label. Its text is bound to the binding
 * context's Subtitle property, and its style comes from the BaseLabelStyle resource.
 */
using Xamarin.Forms;
using static Xamarin.Forms.VisualElement;
using SettingsDataItem = Forms.ViewModels.HiddenFieldsEditorCellViewModel;

namespace Forms.Views
{
    public class HiddenFieldsEditorCell : SettingsCell
    {
        protected Label InfoLabel;

        public HiddenFieldsEditorCell()
        {
            InfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 12,
            };
            InfoLabel.SetBinding(Label.TextProperty, nameof(SettingsDataItem.Subtitle));
            // As a dynamic resource, the style follows later changes to BaseLabelStyle.
            InfoLabel.SetDynamicResource(StyleProperty, "BaseLabelStyle");

            AddChild(InfoLabel);
        }
    }
}
