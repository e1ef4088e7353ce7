/*
 * Adds nothing to EntityListPage beyond passing the caching strategy through.
 */
using Common.Helpers;
using Forms.Behaviors;
using Xamarin.Forms;

namespace Forms.Views
{
    public class IncompleteActionItemListPage : EntityListPage
    {
        public IncompleteActionItemListPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
