/*
 * A property cell with a time-only picker bound to the view model's "Value". It also binds the
 * enabled state, the minute step and whether the value can be cleared.
 */
using Common.Helpers;

using Pelravel.CustomForms;

using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertyTimeCell : CustomPropertyCellBase
    {
        protected PelravelDateTimePicker TimePicker;
        public EntityPropertyTimeCell()
        {
            // No date part is shown and the time uses the long style.
            TimePicker = new PelravelDateTimePicker(LLR.Instance, DateTimePickerMode.Time)
            {
                DateFormatStyle = AbstractFormatStyle.None,
                TimeFormatStyle = AbstractFormatStyle.Long
            };

            // Only on iOS is the picker's height fixed, at 35.
            if (Device.RuntimePlatform == "iOS")
            {
                TimePicker.HeightRequest = 35;
            }

            TimePicker.SetBinding(VisualElement.IsEnabledProperty,
                                  "IsEnabled");
            TimePicker.SetBinding(PelravelDateTimePicker.DateTimeProperty,
                                  "Value");
            TimePicker.SetBinding(PelravelDateTimePicker.MinutePickerIntervalProperty,
                                  "MinuteInterval");
            TimePicker.SetBinding(PelravelDateTimePicker.IsClearableProperty,
                                  "IsClearable");
            AddChild(TimePicker);
        }
    }
}
