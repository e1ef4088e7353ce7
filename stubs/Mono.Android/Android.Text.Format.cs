// Stand-in for Mono.Android's Android.Text.Format: only the members the parts call.
using System.Globalization;

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        /// <summary>True where this machine's culture writes times without AM/PM.</summary>
        public static bool Is24HourFormat(Android.Content.Context context)
            => !CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains("t");
    }
}
