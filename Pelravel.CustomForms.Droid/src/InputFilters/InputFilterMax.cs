using System;
using System.Globalization;

using Android.Runtime;
using Android.Text;
using Java.Lang;

using Pelravel.CustomForms.Droid.Extensions;

using Double = Java.Lang.Double;
using Exception = Java.Lang.Exception;

namespace Pelravel.CustomForms.Droid.InputFilters
{
    public class InputFilterMax : Java.Lang.Object, IInputFilter
    {
        private readonly double _max;
        private readonly string _decimalSeperator;
        private readonly bool _allowNegativeNumbers;

        public InputFilterMax(double max) : this(max, null, true)
        {

        }

        public InputFilterMax(double max, string decimalSeperator, bool allowNegativeNumbers)
        {
            _max = max;
            if (string.IsNullOrWhiteSpace(decimalSeperator))
            {
                decimalSeperator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            }
            _decimalSeperator = decimalSeperator;
            _allowNegativeNumbers = allowNegativeNumbers;
        }

        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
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
                // A lone "-" can't be parsed, so it is swapped for a value that passes the range
                // check below.
                var isNegativeThisTime = spellOpMerged.Equals("-");
                //if only a decimal proint or empty we just accept the value.
                if (spellOpMerged.Equals(_decimalSeperator) || string.IsNullOrWhiteSpace(spellOpMerged))
                {
                    return null;
                }
                if (isNegativeThisTime)
                {
                    // When negatives are barred and the max is below zero, "-" is checked as 0.
                    // That fails val <= _max, so the minus is dropped.
                    spellOpMerged = !_allowNegativeNumbers && _max < 0 ? 0.ToString() : _max.ToString();
                }
                //try to parse to see if we can parse to double
                double val = Double.ParseDouble(spellOpMerged.Replace(_decimalSeperator, "."));
                // If we didnt get an exception and the value is within range we have valid data.
                if ((val <= _max && _allowNegativeNumbers) || (val <= _max && val >= 0 && !_allowNegativeNumbers))
                {
                    return null;
                }

                // When negatives are barred, a negative result puts "0" in place of the inserted
                // text.
                if (val < 0 && !_allowNegativeNumbers)
                {
                    return 0.ToString().ToNative();
                }
            }
            catch (NumberFormatException x)
            {
                // Should not matter it means we should return the original value which will cause
                // it not to be entered.
                Console.WriteLine(x);
            }
            // Invalid data so Return Empty string to stop the new entry
            return string.Empty.ToNative();
        }
    }
}
