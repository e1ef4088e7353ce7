/*
 * An entity list page that only sets its title to the localized inspection-selection text.
 */
using Common.Helpers;
using Xamarin.Forms;

namespace Forms.Views
{
    public class InspectionListPage : EntityListPage
    {
        public InspectionListPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            Title = Common.Helpers.LLR.Instance.MobileSelectInspection;
        }
    }
}
