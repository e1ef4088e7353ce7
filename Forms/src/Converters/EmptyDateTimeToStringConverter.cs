/*
 * Converts a nullable date for display by substituting a localized not-set text when the value is
 * null, and parses edited text back into a nullable DateTime.
 */
using System;
using Xamarin.Forms;
using System.Globalization;
using Common.Helpers;

namespace Forms.Converters
{
    public class EmptyDateTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-null values pass through unformatted.
            return value ?? LLR.Instance.NotSet;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime temp;
            // Text that does not parse yields a null DateTime? rather than DateTime.MinValue.
            return DateTime.TryParse(value.ToString(), out temp) ? temp : default(DateTime?);
        }
    }
}
