/*
 * Maps the shared AbstractFormatStyle values onto Java DateFormat style constants and builds a
 * Java DateFormat from a date style and a time style. A None style leaves that half out of the
 * formatter.
 */
using Java.Text;

using NativeDateFormat = Java.Text.DateFormat;

namespace Pelravel.CustomForms.Droid
{
	public static class AbstractFormatStyleExtensions
	{
		public static int ToNative(this AbstractFormatStyle style)
		{
			switch (style)
			{
				case AbstractFormatStyle.Short:
					return NativeDateFormat.Short;
				case AbstractFormatStyle.Long:
					return NativeDateFormat.Long;
				case AbstractFormatStyle.Full:
					return NativeDateFormat.Full;
				// Any value not listed above, None among them, falls back to Full.
				default:
					return NativeDateFormat.Full;
			}
		}

		public static NativeDateFormat GetNativeFormatter(this AbstractFormatStyle dateStyle, AbstractFormatStyle timeStyle)
		{
			// Short date with short time is what comes back when both styles are None, because
			// none of the branches below replaces it.
			var result = NativeDateFormat.GetDateTimeInstance(NativeDateFormat.Short, NativeDateFormat.Short);

			if (dateStyle != AbstractFormatStyle.None && timeStyle != AbstractFormatStyle.None)
			{
				result = NativeDateFormat.GetDateTimeInstance(dateStyle.ToNative(), timeStyle.ToNative());
			}
			else if (dateStyle != AbstractFormatStyle.None && timeStyle == AbstractFormatStyle.None)
			{
				result = NativeDateFormat.GetDateInstance(dateStyle.ToNative());
			}
			else if (timeStyle != AbstractFormatStyle.None && dateStyle == AbstractFormatStyle.None)
			{
				result = NativeDateFormat.GetTimeInstance(timeStyle.ToNative());
			}

			return result;
		}
	}
}
