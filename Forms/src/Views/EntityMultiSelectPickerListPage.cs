/*
 * List page for picking several entities: rows use EntityAddCell with element recycling, and a
 * localized Confirm button is appended to ButtonLayout.
 */
using Xamarin.Forms;
using ViewModels;
using Common.Helpers;
using Pelravel.Localization.Interfaces;

namespace Forms.Views
{
    public class EntityMultiSelectPickerListPage : EntityListPage
    {
        protected Button ConfirmButton;

        public EntityMultiSelectPickerListPage() : base(ListViewCachingStrategy.RecycleElement)
        {
            EntityListView.ItemTemplate = new DataTemplate(typeof(EntityAddCell));
            ConfirmButton = new Button()
            {
                Text = ((ICommonLocalization)LLR.Instance).Confirm,
                Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"],
                FontSize = GetDefaultNamedSizeForButton()
            };
            ButtonLayout.Children.Add(ConfirmButton);

            // The button row goes into grid row 4 only when the navigator isn't showing a modal;
            // otherwise the Confirm button is created, but the layout holding it isn't added to
            // the page.
            if (!FormsNavigator.Instance.ShowingModal)
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            ContentLayout.Padding = 8;
        }

        ~EntityMultiSelectPickerListPage()
        {
            ConfirmButton.Command = null;
            ConfirmButton = null;
        }
    }
}
