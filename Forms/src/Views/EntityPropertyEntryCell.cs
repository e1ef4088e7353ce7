/*
 * Text field cell: the entry's text is two-way bound to Value and its enabled state to IsEnabled,
 * and a positive MaxLength from the view model caps input. On UWP, a disabled field that has a
 * value is shown as a label instead.
 */
using System;
using Xamarin.Forms;
using Pelravel.CustomForms;
using ViewModels;
using Common.Helpers;

namespace Forms.Views
{
    public class EntityPropertyEntryCell : CustomPropertyCellBase
    {
        protected PelravelEntry EntryItem;

        public EntityPropertyEntryCell() : base()
        {
            EntryItem = new PelravelEntry
            {

            };
            EntryItem.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            EntryItem.SetBinding(Entry.TextProperty, "Value", BindingMode.TwoWay);
        }

        private void EntryItemTextChanged(object sender, TextChangedEventArgs e)
        {
            if (EntryItem == null || EntryItem.MaxLength <= 0 || String.IsNullOrEmpty(e.NewTextValue)) return;

            // Input over the limit is rolled back to the previous text: with MaxLength 5, typing a
            // sixth character after "abcde" restores "abcde".
            if (e.NewTextValue.Length > EntryItem.MaxLength)
                EntryItem.Text = e.OldTextValue;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = BindingContext as EntityStringCellViewModel;
            if (vm == null) return;

            //MVM-2419 There is a bug that doesn't disable the entry on windows.  This is a workaround for that.
            if (Device.RuntimePlatform == "UWP" && !String.IsNullOrEmpty(vm.Value) && !vm.IsEnabled)
            {
                var valueLabel = new Label { VerticalOptions = LayoutOptions.FillAndExpand, Text = vm.Value, BackgroundColor = (Color)(MobileApp.CurrentApp.Resources["ServiceProWhite"]) };
                AddChild(valueLabel); 
                return;
            }
            // A zero or negative MaxLength on the view model leaves the entry's current MaxLength
            // in place.
            if (vm.MaxLength > 0)
                EntryItem.MaxLength = vm.MaxLength;
            AddChild(EntryItem);
        }

        protected override void OnAppearing()
        {
            // The length check runs only while the cell is shown; the handler is removed again in
            // OnDisappearing.
            EntryItem.TextChanged += EntryItemTextChanged;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            EntryItem.TextChanged -= EntryItemTextChanged;
            base.OnDisappearing();
        }
    }
}
