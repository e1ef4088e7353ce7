using System;

namespace Pelravel.CustomForms.Droid
{
    public static class JavaDateExtensions
    {
        /// <summary>
        /// The same instant as a Java date; an Unspecified kind is taken as local time.
        /// </summary>
        public static Java.Util.Date ToJavaDate(this DateTime dateTime)
        {
            return new Java.Util.Date(new DateTimeOffset(dateTime.Kind == DateTimeKind.Utc ? dateTime : DateTime.SpecifyKind(dateTime, DateTimeKind.Local)).ToUnixTimeMilliseconds());
        }
    }
}
