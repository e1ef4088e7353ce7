/*
 * Date-and-time field cell: an enabled view model gets a picker two-way bound to Value, with short
 * date and time formats and with a minute interval and clear option taken from the context. A
 * disabled one gets a label whose text is bound to Value through EmptyDateTimeToStringConverter.
 */
using System;
using Xamarin.Forms;
using Pelravel.CustomForms;
using Pelravel.Localization.Interfaces;
using ViewModels;
using Forms.Converters;
using Common.Helpers;

namespace Forms.Views
{
    public class EntityPropertyDateTimeCell : CustomPropertyCellBase
    {
        protected PelravelDateTimePicker DateTimePicker;
        protected Label LabelItem;

        public EntityPropertyDateTimeCell()
        {
            DateTimePicker = new PelravelDateTimePicker(LLR.Instance, DateTimePickerMode.DateTime)
            {
                DateFormatStyle = AbstractFormatStyle.Short,
                TimeFormatStyle = AbstractFormatStyle.Short
            };
            if (Device.RuntimePlatform == "iOS")
                DateTimePicker.HeightRequest = 35;
            DateTimePicker.SetBinding(PelravelDateTimePicker.DateTimeProperty, "Value", BindingMode.TwoWay);
            // IsEnabled is bound here, while OnBindingContextChanged reads it once to choose
            // between picker and label; a later change toggles the picker's enabled state but
            // doesn't swap the views.
            DateTimePicker.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            DateTimePicker.SetBinding(PelravelDateTimePicker.MinutePickerIntervalProperty, "MinuteInterval");
            DateTimePicker.SetBinding(PelravelDateTimePicker.IsClearableProperty, "IsClearable");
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
            var vm = BindingContext as EntityDateTimeCellViewModel;
            if (vm == null) return;
            // Removing both first leaves only the view chosen below when the cell gets a new
            // context.
            RemoveView(LabelItem);
            RemoveView(DateTimePicker);

            if (!vm.IsEnabled)
            {
                LabelItem.SetBinding(Label.TextProperty, "Value", converter: new EmptyDateTimeToStringConverter());
                AddChild(LabelItem);
                return;
            }
            AddChild(DateTimePicker);
        }
    }
}
