/*
 * Adds a picker that shows the date in long format and the time in short format, bound to
 * ValueAsNullableDateTime and enabled through IsEnabled. On iOS it gets a fixed height of 35.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelravel.CustomForms;

namespace Forms.Views
{
    public class DateTimeQuestionCell : InspectionQuestionCell
    {

        public PelravelDateTimePicker DateTimePicker;

        public DateTimeQuestionCell()
        {
            DateTimePicker = new PelravelDateTimePicker(DateTimePickerMode.DateTime)
            {
                DateFormatStyle = AbstractFormatStyle.Long,
                TimeFormatStyle = AbstractFormatStyle.Short
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                DateTimePicker.HeightRequest = 35;
            }

            DateTimePicker.SetBinding(PelravelDateTimePicker.DateTimeProperty, "ValueAsNullableDateTime");
            DateTimePicker.SetBinding(PelravelDateTimePicker.IsEnabledProperty, "IsEnabled");

            AddChild(DateTimePicker);
        }

    }
}
