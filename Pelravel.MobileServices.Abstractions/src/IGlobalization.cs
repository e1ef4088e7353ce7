using System.Globalization;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Culture dependent symbols and patterns, so shared code can format numbers and dates the
    /// device's way.
    /// </summary>
    public interface IGlobalization
    {
        /// <summary>
        /// Gets the current cultural settings as provided by the device.
        /// </summary>
        /// <value>
        /// The current culture information.
        /// </value>
        CultureInfo CurrentCultureInfo { get; }

        /// <summary>
        /// Gets the system language of the device.
        /// </summary>
        /// <value>
        /// The system language in an ISO standard.
        /// </value>
        string SystemLanguage { get; }

        /// <summary>
        /// Gets the decimal seperator for the current culture.
        /// </summary>
        /// <value>
        /// The decimal seperator.
        /// </value>
        string DecimalSeperator { get; }

        /// <summary>
        /// Gets the number group seperator for the current culture.
        /// </summary>
        /// <value>
        /// The number seperator.
        /// </value>
        string NumberSeperator { get; }

        /// <summary>
        /// Gets the percent symbol for the current culture.
        /// </summary>
        /// <value>
        /// The percent symbol.
        /// </value>
        string PercentSymbol { get; }

        /// <summary>
        /// Gets the percent group seperator for the current culture.
        /// </summary>
        /// <value>
        /// The percent decimal seperator.
        /// </value>
        string PercentDecimalSeperator { get; }

        /// <summary>
        /// Gets the currency symbol for the current culture.
        /// </summary>
        /// <value>
        /// The currency symbol.
        /// </value>
        string CurrencySymbol { get; }

        /// <summary>
        /// Gets the decimal currency group seperator for the current culture.
        /// </summary>
        /// <value>
        /// The currency decimal seperator.
        /// </value>
        string CurrencyDecimalSeperator { get; }

        /// <summary>
        /// Gets the negative sign symbol for the current culture.
        /// </summary>
        /// <value>
        /// The negative sign.
        /// </value>
        string NegativeSign { get; }

        /// <summary>
        /// Gets the short date pattern for the current culture.
        /// </summary>
        /// <value>
        /// The short date pattern.
        /// </value>
        string ShortDatePattern { get; }

        /// <summary>
        /// Gets the long date pattern for the current culture.
        /// </summary>
        /// <value>
        /// The long date pattern.
        /// </value>
        string LongDatePattern { get; }

        /// <summary>
        /// Gets the in increasing order date pattern for the current culture.
        /// </summary>
        /// <value>
        /// The in increasing order date pattern.
        /// </value>
        string UniversableSortableDatePattern { get; }

        /// <summary>
        /// Gets the long date and time pattern for the current culture.
        /// </summary>
        /// <value>
        /// The full date time pattern.
        /// </value>
        string FullDateTimePattern { get; }

        /// <summary>
        /// Gets the short time pattern for the current culture.
        /// </summary>
        /// <value>
        /// The short time pattern.
        /// </value>
        string ShortTimePattern { get; }

        /// <summary>
        /// Gets theField Service mobile standard date time format.
        /// </summary>
        /// <value>
        /// The standard time pattern.
        /// </value>
        string StandardPELRAVELDateTimeFormat { get; }
    }
}
