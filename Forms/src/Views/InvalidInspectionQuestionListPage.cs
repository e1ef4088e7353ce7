/*
 * Lists invalid inspection questions with a Done button bound to CompleteCommand and, outside
 * modal display, a Cancel button bound to CancelCommand. The buttons are built when an
 * InvalidInspectionQuestionListViewModel becomes the binding context. The button row is added to
 * the content grid at column 0, row 4 only when the page is not shown modally.
 */
using Common.Helpers;
using Forms.Extensions;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    public class InvalidInspectionQuestionListPage : EntityListPage
    {
        protected Button FinishButton;
        protected Button CancelQuestionButton;

        public InvalidInspectionQuestionListPage(ListViewCachingStrategy cachingStrategy)
            : base(ListViewCachingStrategy.RetainElement)
        {
            // Rows may differ in height.
            EntityListView.HasUnevenRows = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (!(BindingContext is InvalidInspectionQuestionListViewModel)) return;

            SetupButtonView();

            // In a modal, the button row is not attached to ContentLayout here.
            if (!FormsNavigator.Instance.ShowingModal)
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }
        }

        protected void SetupButtonView()
        {
            FinishButton =
                new Button()
                {
                    Text = LLR.Instance.Done,
                    Style = (Style) MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                    FontSize = GetDefaultNamedSizeForButton()
                };

            CancelQuestionButton =
                new Button()
                {
                    Text = LLR.Instance.Cancel,
                    Style = (Style) MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                    FontSize = GetDefaultNamedSizeForButton()
                };

            FinishButton.SetBinding(Button.CommandProperty, "CompleteCommand");
            ButtonLayout.Children.Add(FinishButton);
            // Cancel is created in both cases, but it is bound and added to the row only outside a
            // modal.
            if (!FormsNavigator.Instance.ShowingModal)
            {
                CancelQuestionButton.SetBinding(Button.CommandProperty, "CancelCommand");
                ButtonLayout.Children.Add(CancelQuestionButton);
            }
        }
    }
}
