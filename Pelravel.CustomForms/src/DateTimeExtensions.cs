/*
 * Date-time extensions that snap a time to a multiple of an interval, up, down or to the nearest,
 * keeping its Kind, with one-minute shortcuts built on the general methods.
 */
using System;
namespace Pelravel.CustomForms
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The outer modulo leaves exact multiples unchanged. With 7 ticks and a 5-tick interval, 7
        /// % 5 = 2 and 5 - 2 = 3, giving 10; with 10 ticks, (5 - 0) % 5 = 0. A zero interval throws
        /// DivideByZeroException.
        /// </summary>
        public static DateTime RoundUpToInterval(this DateTime dt, TimeSpan d)
        {
            return new DateTime(
                dt.Ticks + ((d.Ticks - (dt.Ticks % d.Ticks)) % d.Ticks),
                dt.Kind
            );
        }

        public static DateTime RoundDownToInterval(this DateTime dt, TimeSpan d)
        {
            return new DateTime(
                dt.Ticks - (dt.Ticks % d.Ticks),
                dt.Kind
            );
        }

        public static DateTime RoundToNearestInterval(this DateTime dt, TimeSpan d)
        {
            int roundUp = 0;

            // Halfway rounds up: with a 10-tick interval, 15 ticks gives a ratio of 0.5 and rounds
            // to 20, while 14 ticks rounds to 10.
            if ((double)(dt.Ticks % d.Ticks) / d.Ticks >= 0.5)
                roundUp = 1;

            return new DateTime(
                (dt.Ticks / d.Ticks + roundUp) * d.Ticks,
                dt.Kind
            );
        }

        public static DateTime RoundUpToMinute(this DateTime dt)
        {
            return RoundUpToInterval(dt, TimeSpan.FromMinutes(1));
        }

        public static DateTime RoundDownToMinute(this DateTime dt)
        {
            return RoundDownToInterval(dt, TimeSpan.FromMinutes(1));
        }

        public static DateTime RoundToNearestMinute(this DateTime dt)
        {
            return RoundToNearestInterval(dt, TimeSpan.FromMinutes(1));
        }
    }
}
