/*
 * Formats doubles with a maximum number of decimal places by cutting off extra digits instead of
 * rounding them.
 */
using System;
using System.Text;

namespace ViewModels.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Builds a custom format such as "0.##" for 2, which shows up to that many decimals and
        /// drops trailing zeros.
        /// </summary>
        public static string GenerateDigitFormat(int digits)
        {
            var format = new StringBuilder("0.");
            for (var i = 0; i < digits; i++)
            {
                format.Append('#');
            }

            return format.ToString();
        }

        /// <summary>
        /// Returns 10 to the power of digits, counting 0 or fewer digits as 1.
        /// </summary>
        private static long GetDivisorValue(int digits)
        {
            if (digits <= 0)
                digits = 1;

            var result = 1L;
            for (var i = 0; i < digits; i++)
            {
                result *= 10;
            }
            return result;
        }

        /// <summary>
        /// Example with digits 2: 1.239 × 100 = 123.9, truncated to 123, divided back to 1.23 and
        /// printed as "1.23". Negative values truncate toward zero.
        /// </summary>
        public static string ToStringWithoutRounding(this double value, int digits = 17)
        {
            var divisor = GetDivisorValue(digits);
            return (Math.Truncate(value * divisor) / divisor).ToString(GenerateDigitFormat(digits));
        }
    }
}
