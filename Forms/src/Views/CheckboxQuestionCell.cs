/*
 * Question cell whose answer is a switch at the row's end, toggled from the view model's
 * ValueAsBool and enabled only while its IsEnabled is true.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    public class CheckboxQuestionCell : InspectionQuestionCell
    {
        public PelravelSwitch Switcher;

        public CheckboxQuestionCell()
            : base()
        {
            Switcher =
                new PelravelSwitch
                {
                    HorizontalOptions = LayoutOptions.End
                };
            Switcher.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            Switcher.SetBinding(Switch.IsToggledProperty, "ValueAsBool");
            AddChild(Switcher);
        }
    }
}
