/*
 * Builds pages for view models from a ViewType attribute on the view model class. The attribute
 * names the page type and its list caching strategy. For entity list pages it also gives the
 * title, templates and behavior flags passed to Initalize. The page gets the view model as its
 * binding context, and FormsNavigator's view-model push methods create their pages here.
 */
using System;
using Common.Attributes;
using Forms.Views;
using ViewModels;
using Xamarin.Forms;

namespace Forms
{
    public static class ViewFactory
    {
        /// <summary>
        /// The about page skips the attribute lookup and is always built with RetainElement
        /// caching.
        /// </summary>
        public static Page CreateAboutPage<TViewModel>(TViewModel viewModel)
            where TViewModel : IPageViewModel
        {
            var view = new AboutPage(ListViewCachingStrategy.RetainElement) { BindingContext = viewModel };
            return view;
        }

        public static Page CreatePage<TViewModel>(TViewModel viewModel)
            where TViewModel : IPageViewModel
        {
            // The attribute on the compile-time type argument wins. The runtime type is checked
            // only when that type has none, so a view model passed as an interface or a base type
            // still finds its page.
            var viewModelViewTypeAttribute = (ViewType)Attribute.GetCustomAttribute(typeof(TViewModel), typeof(ViewType));
            if (viewModelViewTypeAttribute == null)
            {
                viewModelViewTypeAttribute = (ViewType)Attribute.GetCustomAttribute(viewModel.GetType(), typeof(ViewType));
            }

            if (viewModelViewTypeAttribute != null)
            {
                // The linked page type needs a public constructor that takes a
                // ListViewCachingStrategy, and the attribute's CachingStrategy value is cast to
                // that enum.
                var view = (Page)Activator.CreateInstance(viewModelViewTypeAttribute.LinkedType, (ListViewCachingStrategy)viewModelViewTypeAttribute.CachingStrategy);

                if (view is EntityListPage pageView)
                {
                    // An empty or missing title leaves the page's own title in place.
                    if (!string.IsNullOrEmpty(viewModelViewTypeAttribute.Title))
                    {
                        view.Title = viewModelViewTypeAttribute.Title;
                    }

                    pageView.Initalize(
                        viewModelViewTypeAttribute.ItemTemplateType,
                        viewModelViewTypeAttribute.HeaderTemplateType,
                        viewModelViewTypeAttribute.ShouldDisablePullToRefresh,
                        viewModelViewTypeAttribute.ShouldOverrideBackButton,
                        viewModelViewTypeAttribute.ShouldDisplayLogoutWarning,
                        viewModelViewTypeAttribute.ShouldScrollToTop,
                        viewModelViewTypeAttribute.IsMultiEntityPage,
                        // A grouped view model's contents are sections, which only a grouped list shows.
                        viewModelViewTypeAttribute.IsGrouped || viewModel is IGroupedPageViewModel,
                        viewModelViewTypeAttribute.ShouldShowCellSeparator,
                        viewModelViewTypeAttribute.AllowOrderInfoToolbar);
                }

                view.BindingContext = viewModel;
                return view;
            }

            // Reached when neither the type argument nor the runtime type carries the attribute.
            throw new InvalidOperationException("Unknown View for ViewModel object");
        }
    }
}
