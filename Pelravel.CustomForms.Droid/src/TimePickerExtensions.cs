/*
 * Wraps TimePicker's hour and minute access so callers work at any API level. Below 23 it uses the
 * boxed CurrentHour and CurrentMinute properties, and from 23 the int Hour and Minute properties,
 * with the level read from ViewExtensions.APILevel.
 */
using Android.Widget;

namespace Pelravel.CustomForms.Droid
{
    public static class TimePickerExtensions
    {
        public static void SetHour(this TimePicker timePicker, int hour)
        {
            if (ViewExtensions.APILevel < 23)
            {
                // The older properties take a boxed Java Integer, so the int is wrapped first.
                timePicker.CurrentHour = new Java.Lang.Integer(hour);
            }
            else
            {
                timePicker.Hour = hour;
            }
        }

        public static void SetMinute(this TimePicker timePicker, int minute)
        {
            if (ViewExtensions.APILevel < 23)
            {
                timePicker.CurrentMinute = new Java.Lang.Integer(minute);
            }
            else
            {
                timePicker.Minute = minute;
            }
        }

        public static int GetHour(this TimePicker timePicker)
        {
            if (ViewExtensions.APILevel < 23)
            {
                return (int) timePicker.CurrentHour;
            }

            return timePicker.Hour;
        }

        public static int GetMinute(this TimePicker timePicker)
        {
            if (ViewExtensions.APILevel < 23)
            {
                return (int) timePicker.CurrentMinute;
            }

            return timePicker.Minute;
        }
    }
}
