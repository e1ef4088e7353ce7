/*
 * Adds a long-format, date-only picker that is bound to ValueAsNullableDate and enabled through
 * IsEnabled. On iOS it gets a fixed height of 35.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelravel.CustomForms;

namespace Forms.Views
{
    public class DateQuestionCell : InspectionQuestionCell
    {

        protected readonly PelravelDateTimePicker DateTimePicker;

        public DateQuestionCell()
        {
            DateTimePicker = new PelravelDateTimePicker(DateTimePickerMode.Date)
            {
                DateFormatStyle = AbstractFormatStyle.Long,
                TimeFormatStyle = AbstractFormatStyle.None
            };

            // The height request applies only on iOS; other platforms keep the picker's own
            // height.
            if(Device.RuntimePlatform == Device.iOS)
            {
                DateTimePicker.HeightRequest = 35;
            }

            DateTimePicker.SetBinding(PelravelDateTimePicker.DateTimeProperty, "ValueAsNullableDate");
            DateTimePicker.SetBinding(PelravelDateTimePicker.IsEnabledProperty, "IsEnabled");
            
            AddChild(DateTimePicker);
        }
    }
}
