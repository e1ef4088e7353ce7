/*
 * Question cell that answers with a time only, with no date part, in long time format. The
 * picker's value is bound to ValueAsNullableTime, so an unanswered question can have no value.
 */
using Pelravel.CustomForms;
using Xamarin.Forms;

namespace Forms.Views
{
    public class TimeQuestionCell : InspectionQuestionCell
    {
        public PelravelDateTimePicker TimePicker;

        public TimeQuestionCell ()
        {
            TimePicker = new PelravelDateTimePicker (DateTimePickerMode.Time) { DateFormatStyle = AbstractFormatStyle.None, TimeFormatStyle = AbstractFormatStyle.Long };

            // On iOS only, the picker gets a fixed height of 35; other platforms keep the default
            // size.
            if (Device.RuntimePlatform == Device.iOS) {
                TimePicker.HeightRequest = 35;
            }

            TimePicker.SetBinding (PelravelDateTimePicker.DateTimeProperty, "ValueAsNullableTime");
            TimePicker.SetBinding (VisualElement.IsEnabledProperty, "IsEnabled");

            AddChild (TimePicker);
        }
    }
}
