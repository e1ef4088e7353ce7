/*
 * List page whose search placeholder comes from the view model's PlaceHolderText.
 */
using Common.Helpers;
using Xamarin.Forms;
namespace Forms.Views
{
    public class RepairItemListPage : EntityListPage
    {
        public RepairItemListPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");
        }
    }
}
