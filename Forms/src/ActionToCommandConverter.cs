/*
 * Wraps a bound Action<object> in a Xamarin.Forms Command so a view can bind it as a command; any
 * other value, including null, converts to null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Forms
{
	public class ActionToCommandConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Action<object> action = value as Action<object>;
			if (action == null)
			{
				return null;
			}

			return new Command(action);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
