/*
 * A list page that switches on the base class's complex search layout and extends it: the search
 * bar's placeholder and an extra results label are bound by name to the binding context.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
	public class OrderCustomerSelectPage : EntityListPage
	{
		public OrderCustomerSelectPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy){}
		
        protected override bool UseComplexSearchLayout => true;
		
        protected override StackLayout GetSearchLayout()
        {
            var layout = base.GetSearchLayout();

            SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");

            var label = new Label();
            label.SetBinding(Label.TextProperty, "ResultsLabel");
            // The label's visibility follows ResultsLabelVisible independently of its text.
            label.SetBinding(IsVisibleProperty, "ResultsLabelVisible");

            layout.Children.Add(label);
            
            return layout;
        }
    }
}
