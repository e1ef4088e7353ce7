using System;
using System.Globalization;
using Xamarin.Forms;

namespace Forms
{
	public partial class NullableNumberToStringConverter<T> : IValueConverter where T : struct
	{
		/// <summary>
		/// A number shows in the culture's format; no number shows as empty text.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (value as IFormattable)?.ToString(null, culture) ?? value?.ToString() ?? string.Empty;
		}
	}
}
