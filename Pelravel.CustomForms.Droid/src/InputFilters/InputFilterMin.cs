using System;
using System.Globalization;
using Android.Runtime;
using Android.Text;

using Exception = Java.Lang.Exception;
using Double = Java.Lang.Double;

using Pelravel.CustomForms.Droid.Extensions;

namespace Pelravel.CustomForms.Droid.InputFilters
{
    public class InputFilterMin : Java.Lang.Object, IInputFilter
    {
        private readonly double _min;
        private readonly string _decimalSeperator;
        private readonly bool _allowNegativeNumbers;

        public InputFilterMin(double min) : this(min, null, true)
        {

        }

        public InputFilterMin(double min, string decimalSeperator, bool allowNegativeNumbers)
        {
            _min = min;
            if (string.IsNullOrWhiteSpace(decimalSeperator))
            {
                decimalSeperator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
            _decimalSeperator = decimalSeperator;
            _allowNegativeNumbers = allowNegativeNumbers;
        }

        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            try
            {
                //get the rest of the entered value
                var spellOpDest = dest.ToString();
                var firstHalf = spellOpDest.Substring(0, dstart);
                //get the entered value
                var ent = source.ToString();
                //get end half of the entered value.
                var lastHalf = spellOpDest.Substring(dend);
                //merge strings to get full spell operand entered.
                var spellOpMerged = firstHalf + ent + lastHalf;
                var isNegativeThisTime = spellOpMerged.Equals("-");
                //if only a decimal proint or empty we just accept the value.
                if (spellOpMerged.Equals(_decimalSeperator) || string.IsNullOrWhiteSpace(spellOpMerged) || (isNegativeThisTime && _allowNegativeNumbers))
                {
                    return null;
                }
                if (isNegativeThisTime)
                {
                    // When negatives are allowed, this branch is never reached, because a lone "-"
                    // returned null above.
                    spellOpMerged = _allowNegativeNumbers ? (_min - 1).ToString() : 0.ToString();
                }
                //try to parse to see if we can parse to double
                double val = Double.ParseDouble(spellOpMerged.Replace(_decimalSeperator, "."));
                // If we didnt get an exception and the value is within range we have valid data.
                if ((val >= _min && _allowNegativeNumbers) || (val >= _min && val >= 0 && !_allowNegativeNumbers))
                {
                    return null;
                }
                // On an empty field a value below the minimum is replaced by the minimum itself.
                // For example, with min 5, typing "3" puts in "5".
                if (string.IsNullOrEmpty(dest.ToString()))
                {
                    return _min.ToString().ToNative();
                }
            }
            catch (Java.Lang.NumberFormatException x)
            {
                // Should not matter it means we should return the original value which will cause
                // it not to be entered.
                System.Console.WriteLine(x);
            }
            // Invalid data so Return Empty string to stop the new entry
            return string.Empty.ToNative();
        }
    }
}
