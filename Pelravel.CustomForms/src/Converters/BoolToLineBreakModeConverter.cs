using System;
using System.Globalization;
using Xamarin.Forms;

namespace Pelravel.CustomForms.Converters
{
	/// <summary>
	/// Value converter that converts from a boolean to WordWrap (true) or TailTruncation (false). For details:
	/// https://docs.microsoft.com/en-us/dotnet/api/xamarin.forms.linebreakmode
	/// </summary>
	public class BoolToLineBreakModeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (bool)value ? LineBreakMode.WordWrap : LineBreakMode.TailTruncation;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any mode other than WordWrap converts back to false, not only TailTruncation.
			return (LineBreakMode)value == LineBreakMode.WordWrap;
		}
	}
}
