using System;
using System.Globalization;
using Xamarin.Forms;

namespace Forms
{
	/// <summary>
	/// Value converter that converts from a boolean value to a string as given by properties.
	/// </summary>
	public class BoolToStringConverter : IValueConverter
	{
		public string PositiveString { get; set; }
		public string NegativeString { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A non-bool input returns null. An unset PositiveString or NegativeString also yields
			// null.
			bool? val = value as bool?;
			if (val == null)
			{
				return null;
			}

			return val.Value ? PositiveString : NegativeString;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
