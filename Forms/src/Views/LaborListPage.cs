/*
 * Entity list page for labor that adds a filter toolbar button when the bound LaborListViewModel
 * says filtering is available.
 */
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using Xamarin.Forms;
using Common.Helpers;
using Forms.ViewModels;
using Forms.Controls;
using Forms.Helpers;
using Plugin.Media;
using Xamarin.Forms.Internals;

namespace Forms.Views
{
    public class LaborListPage : EntityListPage
    {
        public LaborListPage(ListViewCachingStrategy cachingStrategy)
            : base (cachingStrategy)
        {
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context is skipped; any other context is expected to be a LaborListViewModel.
            if (BindingContext == null)
                return;

            if ((BindingContext as LaborListViewModel).IsFilterVisible)
            {
                var filterToolbarItem = new ToolbarItem
                {
                    Text = LLR.Instance.MobileFilter,
                    Icon = ImagesHelper.Instance.Filter,
                };

                // The command is bound by name, so FilterCommand is resolved at runtime against
                // the toolbar item's binding context.
                filterToolbarItem.SetBinding(MenuItem.CommandProperty, "FilterCommand");
                ToolbarItems.Add(filterToolbarItem);
            }
        }
    }
}
