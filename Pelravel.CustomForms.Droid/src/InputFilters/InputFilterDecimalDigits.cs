/*
 * An input filter that refuses any edit after which the field would not be a number with at most
 * the given count of decimal places. The regex is built once from the digit count, the separator
 * and the sign rule. Each edit is then checked against the whole text as it would look after the
 * change.
 */
using Android.Runtime;
using Android.Text;

using Java.Lang;
using Java.Util.Regex;

using System;
using System.Globalization;

using Pelravel.CustomForms.Droid.Extensions;

namespace Pelravel.CustomForms.Droid.InputFilters
{
    public class InputFilterDecimalDigits : Java.Lang.Object, IInputFilter
    {
        private readonly Pattern regexPattern;
        private readonly int _decimalDigits;
        private readonly string _decimalSeperator;

        private static Java.Lang.String EmptyString => string.Empty.ToNative();

        public InputFilterDecimalDigits(int decimalDigits) : this(decimalDigits, null, true)
        {

        }
        public InputFilterDecimalDigits(int decimalDigits, string decimalSeperator) : this(decimalDigits, decimalSeperator, true)
        {
            
        }

        public InputFilterDecimalDigits(int decimalDigits, string decimalSeperator, bool allowNegativeNumbers)
        {
            _decimalDigits = decimalDigits;
            if (string.IsNullOrWhiteSpace(decimalSeperator))
            {
                decimalSeperator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
            _decimalSeperator = decimalSeperator;
            // For 2 digits, a '.' separator and negatives allowed, the pattern is
            // ^-?[0-9]*(\.[0-9]{0,2})?$. That accepts "", "-", "12." and "-3.45" but rejects
            // "1.234".
            regexPattern = Pattern.Compile("^" + (allowNegativeNumbers ? "-?" : string.Empty) + "[0-9]*(\\" + _decimalSeperator + "[0-9]{0," + decimalDigits + "})?$");
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            // Splices source[start, end) into dest in place of [dstart, dend) to get the text the
            // edit would produce.
            string sb = TextUtils.Concat(dest.SubSequence(0, dstart), source.SubSequence(start, end), dest.SubSequence(dend, dest.Length()));

            var isMatch = regexPattern.Matcher(sb).Matches();
            if (isMatch)
            {
                // Null accepts the edit as typed, while the empty string returned below drops the
                // inserted text.
                return null;
            }

            return EmptyString;
        }
    }
}
