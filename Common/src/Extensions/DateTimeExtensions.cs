/*
 * Extension helpers that format DateTime values as text for display and for requests, and convert
 * between local time and UTC. The conversions relabel the value's kind before converting. The
 * delay helper turns any non-positive second count into no delay.
 */
namespace Common.Extensions
{
	using System;
	using System.Globalization;
	using Pelravel.MobileServices;
	
	public static class DateTimeExtensions
	{
		/// <summary>
		/// A count of seconds as a delay; a count of zero or less gives no delay.
		/// </summary>
		public static TimeSpan FromSecondWithDefault(this int seconds) => seconds > 0 ? TimeSpan.FromSeconds(seconds) : TimeSpan.Zero;

		public static string ToShortDateString(this DateTime dateTime)
		{
			// Uses the current culture's short date pattern, so the day and month order follows
			// the device locale.
			return dateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
		}

		public static string GetFullDateString(this DateTime dateTime)
		{
			return dateTime.ToString(CrossGlobalization.Current.FullDateTimePattern);
		}

		public static string GetRENTADEXFormatString(this DateTime dateTime)
		{
			// ToUniversalTime treats a Local or Unspecified value as local time and shifts it to
			// UTC before formatting.
			return dateTime.ToUniversalTime().ToString("yyyy-MM-dd-HH-mm-ss");
		}
		public static string GetRENTADEXUpdateFormatString(this DateTime dateTime)
		{
            // The invariant culture keeps the AM/PM designator and the separators fixed whatever
            // the device locale.
            return dateTime.ToUniversalTime().ToString("MM/dd/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
		}
		public static string GetZuluTimeForRequest(this DateTime dateTime)
		{
			// The value is written without any conversion and the Z is literal text, so only a UTC
			// input gives a true Zulu time.
			return dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
		}		

		public static DateTime LocalToUtc(this DateTime? dateTime)
		{
			if (!dateTime.HasValue)
			{
				throw new ArgumentException();
			}

			// SpecifyKind relabels the value as Local whatever its stored kind, so even a Utc-kind
			// input is read as local wall-clock time.
			return DateTime.SpecifyKind(dateTime.Value, DateTimeKind.Local).ToUniversalTime();
		}

		public static DateTime UtcToLocal(this DateTime dateTime)
		{
			// The cast makes the value non-null, so the nullable overload's throw cannot happen on
			// this path.
			return UtcToLocal((DateTime?)dateTime);
		}

		public static DateTime UtcToLocal(this DateTime? dateTime)
		{
			if (!dateTime.HasValue)
			{
				throw new ArgumentException();
			}

			// The stored kind is ignored here too: the value is always read as UTC before it is
			// shifted to local time.
			return DateTime.SpecifyKind(dateTime.Value, DateTimeKind.Utc).ToLocalTime();
		}
	}
}
