using Xamarin.Forms;

namespace Forms.Views
{
    /// <summary>
    /// This page will show a filter-able list of bulk inspections
    /// </summary>
    public class BulkInspectionListPage : EntityListPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cachingStrategy">The caching strategy</param>
        public BulkInspectionListPage(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
            // The binding path has no source set here, so the placeholder resolves against the
            // page's inherited BindingContext and needs a PlaceHolderText property there.
            SearchBar.SetBinding(Xamarin.Forms.SearchBar.PlaceholderProperty, "PlaceHolderText");
        }
    }
}
