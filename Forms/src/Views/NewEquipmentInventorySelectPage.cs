/*
 * List page for picking equipment from inventory that turns on the complex search layout and
 * extends it with a bound placeholder and a results label.
 */
using Forms.Behaviors;
using Xamarin.Forms;

namespace Forms.Views
{
    public class NewEquipmentInventorySelectPage : EntityListPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Forms.Views.NewEquipmentInventorySelectPage"/> class.
        /// </summary>
        /// <param name="cachingStrategy"></param>
        public NewEquipmentInventorySelectPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            Title = Common.Helpers.LLR.Instance.MobileAddEquipmentFromInventory;
        }

        protected override bool UseComplexSearchLayout => true;

        /// <summary>
        /// Appends the results label below whatever the base layout holds. Its text comes from
        /// ResultsLabel and its visibility from ResultsLabelVisible.
        /// </summary>
        protected override StackLayout GetSearchLayout()
        {
            StackLayout layout = base.GetSearchLayout();

            SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");
            Label resultsLabel = new Label();
            resultsLabel.SetBinding(Label.TextProperty, "ResultsLabel");
            resultsLabel.SetBinding(Label.IsVisibleProperty, "ResultsLabelVisible");
            layout.Children.Add(resultsLabel);
            return layout;
        }
    }
}
