/*
 * Turns bound text back into a nullable T: blank text, or text T's type converter rejects, becomes
 * null; anything else is parsed with the binding culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;

namespace Forms
{
	public partial class NullableNumberToStringConverter<T> : IValueConverter where T : struct
	{
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var tc = TypeDescriptor.GetConverter(typeof(T));
			var text = value?.ToString() ?? string.Empty;

			if (string.IsNullOrWhiteSpace(text) || tc?.IsValid(value) != true)
			{
				return null;
			}

			return tc.ConvertFromString(null, culture, text);
		}
	}
}
