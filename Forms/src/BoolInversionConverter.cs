using System;
using System.Globalization;
using Xamarin.Forms;

namespace Forms
{
	/// <summary>
	/// Value converter that converts from a boolean value to its opposite.
	/// </summary>
	public class BoolInversionConverter : IValueConverter
	{
		/// <summary>
		/// Input must be a bool, since null or another type fails the cast. Both directions negate,
		/// so values round-trip.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !(bool)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !(bool)value;
		}
	}
}
