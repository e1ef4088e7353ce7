/*
 * Requirements list page that adds Cancel and Save buttons once the binding context is a
 * ServiceableItemRequirementsViewModels. Save runs SaveCommand and is enabled only while
 * SaveEnabled is true; Cancel runs CancelCommand.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    internal class ServiceableItemRequirementsPage : EntityListPage
    {
        protected Button SaveButton;

        public ServiceableItemRequirementsPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or different context returns here, so no buttons are built.
            if (!(BindingContext is ServiceableItemRequirementsViewModels)) return;

            SetupButtonView();
            // The button row spans column 0 and row 4 (left 0, right 1, top 4, bottom 5).
            ContentLayout.Children.Add(ButtonLayout, 0, 1, 4, 5);
        }

        protected void SetupButtonView()
        {
            SaveButton = new Button { Text = LLR.Instance.SaveEquipment, Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                                      HorizontalOptions = LayoutOptions.FillAndExpand, FontSize = GetDefaultNamedSizeForButton() };

            // CancelButton is reused rather than created here, and only its command is bound.
            CancelButton.SetBinding(Button.CommandProperty, "CancelCommand");
            SaveButton.SetBinding(Button.CommandProperty, "SaveCommand");
            SaveButton.SetBinding(Button.IsEnabledProperty, nameof(ServiceableItemRequirementsViewModels.SaveEnabled));

            ButtonLayout.Children.Add(CancelButton);
            ButtonLayout.Children.Add(SaveButton);
        }
    }
}
