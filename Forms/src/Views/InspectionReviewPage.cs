/*
 * A review page that adds one full-width complete button to the button layout. The button is bound
 * to the context's complete-from-review command, and the layout is placed in the content grid.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
    public class InspectionReviewPage : EntityListPage
    {
        protected Button CompleteButton;

        public InspectionReviewPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            SetUpCompleteButton();
            // The layout spans column 0 only and row 4 only.
            ContentLayout.Children.Add(ButtonLayout, 0, 1, 4, 5);
        }

        protected void SetUpCompleteButton()
        {
            CompleteButton =  new Button()
            {
                Text = LLR.Instance.MobileCompleteInspection,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = GetDefaultNamedSizeForButton()
            };

            CompleteButton.SetBinding(Button.CommandProperty, "CompleteFromReviewCommand");
            CompleteButton.SetDynamicResource(StyleProperty, "InnerButtonLayoutStyle");

            ButtonLayout.Children.Add(CompleteButton);
        }
    }
}
