/*
 * A list page that sets a localized title and opts into the complex search layout. It extends the
 * base search layout with a bound search-bar placeholder and a results label whose text and
 * visibility come from the binding context.
 */
using Common.Helpers;
using Forms.ViewModels;
using Xamarin.Forms;

namespace Forms.Views
{
    class NewMeterTypeSelectPage : EntityListPage
    {
        public NewMeterTypeSelectPage(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            Title = LLR.Instance.MobileNewMeter;
        }

        protected override bool UseComplexSearchLayout => true;

        protected override StackLayout GetSearchLayout()
        {
            StackLayout layout = base.GetSearchLayout();
            // The placeholder and results label bind by NewEquipmentMeterSelectViewModel property names, so the
            // binding context has to expose those names.
            SearchBar.SetBinding(SearchBar.PlaceholderProperty, nameof(NewEquipmentMeterSelectViewModel.PlaceHolderText), BindingMode.Default);
            // The label is appended after the base layout's existing children; BindingMode.Default
            // leaves each label property at its own default direction, one-way from the context.
            Label Results = new Label();
            Results.SetBinding(Label.TextProperty, nameof(NewEquipmentMeterSelectViewModel.ResultsLabel), BindingMode.Default);
            Results.SetBinding(Label.IsVisibleProperty, nameof(NewEquipmentMeterSelectViewModel.ResultsLabelVisible), BindingMode.Default);
            layout.Children.Add(Results);
            return layout;
        }
    }
}
