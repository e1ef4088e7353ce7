/*
 * Reuses the entity list page and binds its search bar placeholder text to the binding context's
 * PlaceHolderText property.
 */
using Xamarin.Forms;

namespace Forms.Views
{
    public class AttachmentItemListPage : EntityListPage
    {
        public AttachmentItemListPage(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
            SearchBar.SetBinding(SearchBar.PlaceholderProperty, "PlaceHolderText");
        }
    }
}
