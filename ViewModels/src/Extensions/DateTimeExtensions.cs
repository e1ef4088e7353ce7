/*
 * Extension methods that format dates with the current culture or the platform's full date-time
 * pattern. They also convert nullable DateTimes between UTC and local time according to their
 * Kind.
 */
using System;
using System.Globalization;
using Pelravel.MobileServices;

namespace ViewModels.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToShortDateString(this DateTime dateTime)
        {
            return dateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        public static string GetFullDateString(this DateTime dateTime)
        {
            return dateTime.ToString(CrossGlobalization.Current.FullDateTimePattern);
        }

        /// <summary>
        /// Null input throws. A Utc value is returned unchanged, while Local and Unspecified values
        /// go through ToUniversalTime, which treats Unspecified as local time.
        /// </summary>
        public static DateTime LocalToUtc(this DateTime? dateTime)
        {
            if (dateTime == null)
            {
                throw new ArgumentNullException(nameof(dateTime));
            }

            var dateTimeValue = dateTime.Value;

            return dateTimeValue.Kind == DateTimeKind.Utc
                ? dateTimeValue
                : dateTimeValue.ToUniversalTime();
        }

        /// <summary>
        /// Mirror of LocalToUtc: Local values pass through, and ToLocalTime treats Unspecified
        /// values as UTC.
        /// </summary>
        public static DateTime UtcToLocal(this DateTime? dateTime)
        {
            if (dateTime == null)
            {
                throw new ArgumentNullException(nameof(dateTime));
            }

            var dateTimeValue = dateTime.Value;

            return dateTimeValue.Kind == DateTimeKind.Local
                ? dateTimeValue
                : dateTimeValue.ToLocalTime();
        }
    }
}
