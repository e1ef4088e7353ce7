/*
 * A list page that turns on the complex search layout from its base and adds to it a results
 * label, binding that label and the search bar placeholder to binding-context properties by name.
 */
using Xamarin.Forms;
using Common.Helpers;

namespace Forms.Views
{
    public class OrderSiteSelectPage : EntityListPage
    {
        public OrderSiteSelectPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy){}

        protected override bool UseComplexSearchLayout => true;
        
        protected override StackLayout GetSearchLayout()
        {
            var layout = base.GetSearchLayout();

            SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");

            var label = new Label();
            label.SetBinding(Label.TextProperty, "ResultsLabel");
            // Visibility is bound separately from the text through ResultsLabelVisible.
            label.SetBinding(IsVisibleProperty, "ResultsLabelVisible");

            layout.Children.Add(label);
            
            return layout;
        }
    }
}
