/*
 * A property cell with a time-span picker whose value, enabled state and minute step are bound to
 * "Value", "IsEnabled" and "MinuteInterval".
 */
using Common.Helpers;
using Pelravel.CustomForms;

using Xamarin.Forms;

namespace Forms.Views
{
    public class EntityPropertyTimeSpanPickerCell : CustomPropertyCellBase
    {
        protected PelravelTimePicker TimePicker;
        public EntityPropertyTimeSpanPickerCell()
        {
            TimePicker = new PelravelTimePicker(LLR.Instance);

            TimePicker.SetBinding(VisualElement.IsEnabledProperty,
                                  "IsEnabled");
            TimePicker.SetBinding(PelravelTimePicker.TimeSpanProperty,
                                  "Value");
            TimePicker.SetBinding(PelravelTimePicker.MinutePickerIntervalProperty,
                                  "MinuteInterval");
            AddChild(TimePicker);
        }
    }
}
