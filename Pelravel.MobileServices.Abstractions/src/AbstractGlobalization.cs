/*
 * Resolves a culture once from the platform-supplied SystemLanguage, caches it, and reads number
 * and date format settings from it. Every format property goes through CurrentCultureInfo, so the
 * first read of any of them triggers the lookup.
 */
using System;
using System.Globalization;

namespace Pelravel.MobileServices.Abstractions
{
    public abstract class AbstractGlobalization : IGlobalization
    {
        /// <summary>
        /// Null until first read and never reset, so a later change to SystemLanguage is not picked
        /// up.
        /// </summary>
        private CultureInfo _currentCultureInfo;
        public abstract string SystemLanguage { get; }

        public CultureInfo CurrentCultureInfo
        {
            get
            {
                if (_currentCultureInfo == null)
                {
                    try
                    {
                        // A null SystemLanguage or an unknown culture name throws here, and the
                        // catch falls back to en-US.
                        _currentCultureInfo = new CultureInfo(SystemLanguage.ToLower());
                    }
                    catch (Exception)
                    {
                        _currentCultureInfo = new CultureInfo("en-US");
                    }
                }

                return _currentCultureInfo;
            }
        }

        public string DecimalSeperator => CurrentCultureInfo.NumberFormat.NumberDecimalSeparator;
        public string NumberSeperator => CurrentCultureInfo.NumberFormat.NumberGroupSeparator;
        public string PercentSymbol => CurrentCultureInfo.NumberFormat.PercentSymbol;
        public string PercentDecimalSeperator => CurrentCultureInfo.NumberFormat.PercentDecimalSeparator;
        public string CurrencySymbol => CurrentCultureInfo.NumberFormat.CurrencySymbol;
        public string CurrencyDecimalSeperator => CurrentCultureInfo.NumberFormat.CurrencyDecimalSeparator;
        public string NegativeSign => CurrentCultureInfo.NumberFormat.NegativeSign;
        public string ShortDatePattern => CurrentCultureInfo.DateTimeFormat.ShortDatePattern;
        public string LongDatePattern => CurrentCultureInfo.DateTimeFormat.LongDatePattern;
        public string UniversableSortableDatePattern => CurrentCultureInfo.DateTimeFormat.UniversalSortableDateTimePattern;
        /// <summary>
        /// Removing ":ss" drops the seconds, e.g. "h:mm:ss tt" becomes "h:mm tt"; patterns without
        /// ":ss" are unchanged.
        /// </summary>
        public string FullDateTimePattern => CurrentCultureInfo.DateTimeFormat.FullDateTimePattern.Replace(":ss", "");
        public string ShortTimePattern => CurrentCultureInfo.DateTimeFormat.ShortTimePattern.Replace(":ss", "");
        /// <summary>
        /// A fixed pattern, independent of the current culture.
        /// </summary>
        public string StandardPELRAVELDateTimeFormat => "MM/dd/yyyy hh:mm tt";
    }
}
