/*
 * Builds an equipment-transfer list page with a search button, an add-from-inventory button and a
 * hidden activity row that pairs bound text with a spinner. The button commands and the activity
 * text and visibility come from the binding context by property name, so the view model drives all
 * of them. The button row is placed only when no modal is showing; otherwise the buttons are
 * created and bound but never shown.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;


namespace Forms.Views
{
    public class EquipmentTransferLookupPage : EntityListPage
    {
        protected Button SearchButton;
        protected Button AddButton;
        protected Grid ActivityGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Forms.Views.EquipmentTransferLookupPage"/> class.
        /// </summary>
        /// <param name="cachingStrategy"></param>
        public EquipmentTransferLookupPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            // Both buttons take their style from the app resources by key and cast it to Style, so
            // the key must exist and hold a Style.
            SearchButton = new Button { Text = LLR.Instance.MobileEquipmentSearch, Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"], FontSize = GetDefaultNamedSizeForButton() };
            AddButton = new Button { Text = LLR.Instance.MobileAddEquipmentFromInventory, Style = (Style)MobileApp.CurrentApp.Resources["InnerButtonLayoutStyle"], FontSize = GetDefaultNamedSizeForButton() };

            // These bindings resolve by name against the BindingContext assigned later; a
            // misspelled name leaves the button with no command and raises no error.
            SearchButton.SetBinding(Button.CommandProperty, "SearchButtonCommand");
            AddButton.SetBinding(Button.CommandProperty, "AddButtonCommand");
            Label activityTextLabel = new Label { FontSize = 20, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            ActivityIndicator indicator = new ActivityIndicator { IsRunning = true, Color = (Color)MobileApp.CurrentApp.Resources["ServiceProOrange"], HorizontalOptions = LayoutOptions.StartAndExpand };
            // The grid has one 60-unit row: the label sits in the star column pushed toward its
            // end, and the spinner sits in the auto column at its start, so text and spinner meet
            // near the centre.
            ActivityGrid = new Grid { HorizontalOptions = LayoutOptions.CenterAndExpand, ColumnSpacing = 5 };
            ActivityGrid.RowDefinitions.Add(new RowDefinition { Height = 60 });
            ActivityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ActivityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The grid starts hidden, and the binding below lets ShowActivityIndicator take over
            // its visibility.
            ActivityGrid.IsVisible = false;

            ActivityGrid.Children.Add(activityTextLabel, 0, 0);
            ActivityGrid.Children.Add(indicator, 1, 0);
            activityTextLabel.SetBinding(Label.TextProperty, "ActivityText");
            ActivityGrid.SetBinding(IsVisibleProperty, "ShowActivityIndicator");

            // The activity row goes in row 2 of the content grid.
            ContentLayout.Children.Add(ActivityGrid, 0, 2);

            ButtonLayout.Children.Add(SearchButton);
            ButtonLayout.Children.Add(AddButton);
            ButtonLayout.IsVisible = true;

            // The modal check runs only once, at construction, so a page built inside a modal
            // never gains the button row.
            if (FormsNavigator.Instance.ShowingModal == false)
            {
                ContentLayout.Children.Add(ButtonLayout, 0, 4);
            }
        }
    }
}
