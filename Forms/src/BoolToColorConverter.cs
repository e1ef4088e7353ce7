using System;
using System.Globalization;
using Xamarin.Forms;

namespace Forms
{
	/// <summary>
	/// Value converter that converts from a boolean value to a color, given a positive and negative color as hex strings.
	/// </summary>
	public class BoolToColorConverter : IValueConverter
	{
		/// <summary>
		/// The defaults are read from app resources whenever a converter is created. They are kept
		/// as hex strings for Color.FromHex.
		/// </summary>
		public string PositiveColor { get; set; } = ((Color)MobileApp.CurrentApp.Resources["ServiceProOrange"]).ToHex();
		public string NegativeColor { get; set; } = ((Color)MobileApp.CurrentApp.Resources["ServiceProTransparent"]).ToHex();

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool? val = value as bool?;
			// A null or non-bool input gives null rather than a colour.
			if (val == null)
			{
				return null;
			}

			return val.Value ? Color.FromHex(PositiveColor) : Color.FromHex(NegativeColor);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
