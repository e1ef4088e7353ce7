/*
 * Maps single-letter codes stored as strings to and from the CaseSensitivity enum, both for
 * bindings and through two static Convert overloads that other code can call directly.
 */
using System;
using Xamarin.Forms;
using Pelravel.CustomForms;

namespace Forms.Converters
{
    public class StringToCaseSensitivityConverter : IValueConverter
    {
        private const string Anything = "A";
        private const string Uppercase = "U";
        private const string Lowercase = "L";
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value as string);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed CaseSensitivity, because the cast throws otherwise.
            return Convert((CaseSensitivity)value);
        }

        /// <summary>
        /// Null, unknown codes and "A" all map to Normal, so a round trip through both overloads
        /// turns any unrecognized string into "A".
        /// </summary>
        public static CaseSensitivity Convert(string value)
        {
            switch (value)
            {
                case Lowercase: return CaseSensitivity.Lowercase;
                case Uppercase: return CaseSensitivity.Uppercase;
                case Anything: default: return CaseSensitivity.Normal;
            }
        }
        /// <summary>
        /// Any enum value other than Lowercase or Uppercase, including an undefined cast value,
        /// returns "A".
        /// </summary>
        public static string Convert(CaseSensitivity value)
        {
            switch (value)
            {
                case CaseSensitivity.Lowercase: return Lowercase;
                case CaseSensitivity.Uppercase: return Uppercase;
                case CaseSensitivity.Normal: default: return Anything;
            }
        }
    }
}
