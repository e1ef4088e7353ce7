/*
 * An entity list page that places three action buttons in the shared button layout: inspection,
 * complete and fix. Each button's text, command, enabled state or visibility comes from a binding
 * to the page's binding context. The button row is added to the content grid only when no modal is
 * showing.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
    public class InspectionLinePage : EntityListPage
    {
        protected Button InspectionButton;
        protected Button CompleteButton;
        protected Button FixButton;

        public InspectionLinePage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            InspectionButton = new Button()
            {
                FontSize = GetDefaultNamedSizeForButton()
            };
            InspectionButton.SetDynamicResource(StyleProperty, "InnerButtonLayoutStyle");

            CompleteButton = new Button()
            {
                FontSize = GetDefaultNamedSizeForButton()
            };
            CompleteButton.SetDynamicResource(StyleProperty, "InnerButtonLayoutStyle");
            // The fix button has a fixed localized label, while the other two buttons take their
            // text from bindings.
            FixButton = new Button()
            {
                Text = LLR.Instance.Fix,
                FontSize = GetDefaultNamedSizeForButton()
            };
            FixButton.SetDynamicResource(StyleProperty, "InnerButtonLayoutStyle");
             

            ButtonLayout.Children.Add(InspectionButton);
            ButtonLayout.Children.Add(CompleteButton);
            ButtonLayout.Children.Add(FixButton);


            // When a modal is showing, the buttons are still created and bound, but their layout
            // is not placed in the grid here, so they don't appear.
            if (FormsNavigator.Instance.ShowingModal == false)
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }

            InspectionButton.SetBinding(Button.TextProperty, "InspectionText");
            InspectionButton.SetBinding(Button.CommandProperty, "InspectionCommand");
            // Unlike the other two buttons, which bind visibility, the inspection button stays
            // visible and is only enabled or disabled.
            InspectionButton.SetBinding(IsEnabledProperty, "IsInspectionViewable");

            CompleteButton.SetBinding(Button.TextProperty, "CompleteText");
            CompleteButton.SetBinding(Button.CommandProperty, "CompleteCommand");
            CompleteButton.SetBinding(IsVisibleProperty, "IsCompleteVisible");

            FixButton.SetBinding(Button.CommandProperty, "FixCommand");
            FixButton.SetBinding(IsVisibleProperty, "FixVisible");
        }
    }
}
