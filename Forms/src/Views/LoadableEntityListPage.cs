/*
 * List page that shows a centered activity indicator in row 3 of the content grid, running and
 * visible only while the page view model's IsLoading is true; the caching strategy passes straight
 * through to EntityListPage.
 */
using Common.Helpers;
using Pelravel.Localization.Interfaces;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using ViewModels;


namespace Forms.Views
{
	public class LoadableEntityListPage : EntityListPage
    {
        protected ActivityIndicator LoadingIndicator;

        public LoadableEntityListPage(ListViewCachingStrategy caching) : base(caching)
        {
            LoadingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            LoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(IPageViewModel.IsLoading));
            LoadingIndicator.SetBinding(IsVisibleProperty, nameof(IPageViewModel.IsLoading));
            ContentLayout.Children.Add(LoadingIndicator, 0, 3);
        }
    }
}
