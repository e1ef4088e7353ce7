using System;
using Xamarin.Forms;

namespace Forms
{
	/// <summary>
	/// This converter transforms any object into a boolean value, that is false for null and true for any non-null object
	/// </summary>
	public class ObjectToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value != null;
		}

		/// <summary>
		/// Only the forward direction exists. A two-way binding would throw when writing back.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
