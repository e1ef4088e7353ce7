/*
 * Date-only field cell: an enabled view model gets a short-format date picker bound to Value and
 * IsClearable, and a disabled one gets a read-only label with the date text.
 */
using Xamarin.Forms;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using ViewModels;
using Common.Helpers;

namespace Forms.Views
{
    class EntityPropertyDateCell : CustomPropertyCellBase
    {
        protected PelravelDateTimePicker DatePicker;
        protected Label LabelItem;

        public EntityPropertyDateCell()
        {
            DatePicker = new PelravelDateTimePicker(LLR.Instance, DateTimePickerMode.Date)
            {
                DateFormatStyle = AbstractFormatStyle.Short,
                TimeFormatStyle = AbstractFormatStyle.None
            };
            if (Device.RuntimePlatform == "iOS")
                DatePicker.HeightRequest = 35;
            DatePicker.SetBinding(PelravelDateTimePicker.DateTimeProperty, "Value");
            DatePicker.SetBinding(PelravelDateTimePicker.IsClearableProperty, "IsClearable");
            LabelItem = new Label()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 20
            };
        }



        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var vm = this.BindingContext as EntityDateCellViewModel;
            if (vm == null) return;
            DatePicker.IsEnabled = vm.IsEnabled;
            // Both views are removed before one is added, so a cell given a new context holds only
            // the view that fits that context's enabled state.
            RemoveView(LabelItem);
            RemoveView(DatePicker);

            if (vm.IsEnabled == false)
            {
                // The text is set once, not bound: a null Value shows the localized NotSet string,
                // otherwise the ToShortDateString result, and later changes to Value don't update
                // it.
                LabelItem.Text = vm.Value?.ToShortDateString() ?? LLR.Instance.NotSet;
                AddChild(LabelItem);
                return;
            }

            AddChild(DatePicker);
        }
    }
}
