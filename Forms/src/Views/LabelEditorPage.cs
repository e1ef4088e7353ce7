/*
 * Searchable page for editing labels. A three-row grid stacks a line showing the current culture
 * code, a search bar and a list. The page holds no logic of its own: the search text, the list
 * contents and the selected item all flow through bindings to the view model set as its binding
 * context, and EntityDataTemplateSelector picks each row's look.
 */
using Common.Helpers;

using Pelravel.CustomForms;

using Xamarin.Forms;

namespace Forms.Views
{
    public class LabelEditorPage : BasePage
    {
        #region Controls
        protected Grid ContentLayout;
        protected PelravelListView EntityListView;
        protected SearchBar LabelSearchBar;
        protected StackLayout CurrentCultureLayout;
        protected Label CurrentCultureLabel;
        protected Label CurrentCultureDisplay;
        readonly string CurrentCulture;
        #endregion

        public LabelEditorPage(ListViewCachingStrategy cachingStrategy)
        {
            Title = LLR.Instance.LabelEditor;

            EntityListView = new PelravelListView(cachingStrategy);

            LabelSearchBar = new SearchBar
            {
                Placeholder = LLR.Instance.LabelEditorSearchText, HorizontalOptions = LayoutOptions.FillAndExpand
            };

            CurrentCultureLabel = new Label { Text = LLR.Instance.LabelEditorCurrentCultureCode, VerticalOptions = LayoutOptions.Center };

            // Captured once at construction, so the display does not follow a later culture
            // change; ToString gives the culture name, such as "en-US".
            CurrentCulture = System.Globalization.CultureInfo.CurrentCulture.ToString();
            CurrentCultureDisplay = new Label { Text = CurrentCulture, VerticalOptions = LayoutOptions.Center };

            CurrentCultureLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 3,
                Spacing = 5,
                Margin = new Thickness(0, 0, 0, 10),
                Children = { CurrentCultureLabel, CurrentCultureDisplay }
            };

            ContentLayout = new Grid
            {
                StyleId = "ContentLayout",
                IsClippedToBounds = true,
                Padding = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            ContentLayout.Children.Add(CurrentCultureLayout, 0, 0);
            ContentLayout.Children.Add(LabelSearchBar, 0, 1);
            // Only the list row is star-sized, so it takes the height left after the culture row
            // and the search bar.
            ContentLayout.Children.Add(EntityListView, 0, 2);

            Content = ContentLayout;

            LabelSearchBar.SetBinding(SearchBar.TextProperty, "SearchText");
            // Two-way, so a tapped row is written back to the view model's SelectedItem, and a
            // value set there shows as the list's selection.
            EntityListView.SetBinding(ListView.SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);
            EntityListView.SetBinding(ListView.ItemsSourceProperty, "Contents");
            EntityListView.ItemTemplate = new EntityDataTemplateSelector();
        }
    }
}
