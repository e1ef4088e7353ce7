// Stand-in for Mono.Android's Java.Text: date formats in this machine's culture, at Java's four lengths.
using System.Globalization;

namespace Java.Text
{
    public class DateFormat : Java.Lang.Object
    {
        public const int Full = 0;
        public const int Long = 1;
        public const int Short = 3;

        readonly string pattern;

        DateFormat(string pattern)
        {
            this.pattern = pattern;
        }

        static DateTimeFormatInfo Info => CultureInfo.CurrentCulture.DateTimeFormat;

        /// <summary>
        /// Any style but Full and Long, Java's Medium included, falls to the short date pattern
        /// here; Java formats Medium in its own form.
        /// </summary>
        static string DatePattern(int style) => style switch
        {
            Full => Info.LongDatePattern,
            Long => Info.LongDatePattern.Replace("dddd, ", string.Empty),
            _ => Info.ShortDatePattern,
        };

        static string TimePattern(int style) => style == Short ? Info.ShortTimePattern : Info.LongTimePattern;

        public static DateFormat GetDateInstance(int style) => new DateFormat(DatePattern(style));

        public static DateFormat GetTimeInstance(int style) => new DateFormat(TimePattern(style));

        public static DateFormat GetDateTimeInstance(int dateStyle, int timeStyle) => new DateFormat(DatePattern(dateStyle) + " " + TimePattern(timeStyle));

        public string Format(Java.Util.Date date) => date.ToDateTime().ToString(pattern, CultureInfo.CurrentCulture);
    }
}
