/*
 * Extends the entity list page with a localized dismiss button that is bound to the view model's
 * DismissCommand. The button's layout is placed in the page grid only when navigation is not
 * showing a modal.
 */
using Forms.Controls;
using Pelravel.Localization;
using Pelravel.Localization.Interfaces;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using static Common.Helpers.LLR;

namespace Forms.Views
{
    public class FieldVisibilitySettingPage
        : EntityListPage
    {
        #region UI

        protected Button DismissButton;

        #endregion

        public FieldVisibilitySettingPage(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
            // The text comes from the shared localization Instance cast to ICommonLocalization.
            // The style is taken from the app resources and the size from the base page.
            DismissButton = new Button
            {
                Text = ((ICommonLocalization)Instance).Dismiss,
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                FontSize = GetDefaultNamedSizeForButton()
            };
            // The binding is by property name, so the button gets a command only when the binding
            // context exposes DismissCommand.
            DismissButton.SetBinding(Button.CommandProperty, nameof(ViewModels.FieldVisibilitySettingsDetailViewModel.DismissCommand));
            ButtonLayout.Children.Add(DismissButton);

            // When the page is shown modally the dismiss button row is not attached, so only a
            // non-modal page puts it in grid row 4.
            if (!FormsNavigator.Instance.ShowingModal)
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }
        }
    }
}
