using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common.Extensions
{
    /// <summary>
    /// Common methods to extend functionality to a string object.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Format the house number, address, city, state and zip using .ToString()
        /// </summary>
        public static string FormatAddress(this string houseNumberAndStreet, string city, string state, string zip)
        {
            var hasHouseNumberAndStreet = !string.IsNullOrEmpty(houseNumberAndStreet);
            // City, state and zip are formatted first so that an empty result drops the separating
            // comma.
            var cityStateZip = FormatAddress(city, state, zip);
            var hasCityStateZip = !string.IsNullOrEmpty(cityStateZip);

            if (hasHouseNumberAndStreet && hasCityStateZip)
            {
                // "12 Main St" with "Springfield, IL 62701" gives "12 Main St, Springfield, IL
                // 62701".
                return $"{houseNumberAndStreet}, {cityStateZip}";
            }
            else if (hasHouseNumberAndStreet)
            {
                return houseNumberAndStreet;
            }
            else
            {
                return cityStateZip;
            }
        }

        /// <summary>
        /// Format the city, state and zip using .ToString()
        /// </summary>
        public static string FormatAddress(string city, string state, string zip)
        {
            var hasCity = !string.IsNullOrEmpty(city);
            var hasState = !string.IsNullOrEmpty(state);
            var hasZip = !string.IsNullOrEmpty(zip);

            // Each missing part drops its own separator; "Springfield", no state and "62701" give
            // "Springfield 62701".
            if (hasCity && hasState && hasZip)
            {
                return $"{city}, {state} {zip}";
            }
            else if (hasCity && hasState)
            {
                return $"{city}, {state}";
            }
            else if (hasCity && hasZip)
            {
                return $"{city} {zip}";
            }
            else if (hasCity)
            {
                return $"{city}";
            }
            else if (hasState && hasZip)
            {
                return $"{state} {zip}";
            }
            else if (hasState)
            {
                return $"{state}";
            }
            else if (hasZip)
            {
                return $"{zip}";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Formats a string representing a URL (appending https if not present etc...).
        /// </summary>
        public static string SmartFormatUrl(this string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }

            // Each suffix is checked in turn on the updated url. Replace removes every occurrence
            // of the suffix, not only the last one.
            foreach (string end in new string[] { "service/api/", "service/api", "services/api/", "services/api" })
            {
                if (url.EndsWith(end))
                {
                    url = url.Replace(end, string.Empty);
                }
            }

            // Only these three hosts have the www prefix removed; other hosts pass through
            // unchanged.
            url = url.Replace("www.hostone.example", "hostone.example")
                     .Replace("www.hosttwo.example", "hosttwo.example")
                     .Replace("www.hostthree.example", "hostthree.example");

            return url;
        }

        /// <summary>
        /// Formats the specified string.
        /// </summary>
        public static string Fmt(this string str, params object[] args)
        {
            // The format string follows string.Format rules, so unmatched braces or too few args
            // throw FormatException.
            return string.Format(str, args);
        }

        /// <summary>
        /// Converts to UTF8 byte array.
        /// </summary>
        private static byte[] ToUtf8Bytes(this string input)
        {
            return new UTF8Encoding().GetBytes(input);
        }

        /// <summary>
        /// Replaces the specified dictionary 'key found' with the 'dictionary value'.
        /// </summary>
        public static string Replace(this string str, Dictionary<string, string> kvps)
        {
            var replacedStr = str;
            // Replacements run in dictionary order on the running result, so one value can be
            // changed again by a later key.
            foreach (var kvp in kvps)
            {
                replacedStr = replacedStr.Replace(kvp.Key, kvp.Value);
            }

            return replacedStr;
        }

        /// <summary>
        /// Removes the file extension from an image path.
        /// </summary>
        /// <remarks>
        /// e.g., "Image.png" would become "Image"
        /// </remarks>
        /// <param name="imagePath">The image path to strip the file extension off of.</param>
        public static string TrimFileExtension(this string imagePath)
        {
            // Everything from the first dot on is dropped: "icon.v2.png" becomes "icon". A null
            // path throws.
            return imagePath.Split('.')[0];
        }

        /// <summary>
        /// Returns a UTC date time from the given minutes.
        /// </summary>
        public static DateTime? ParseDateTimeAsUtc(this string rawDateTime, double? minutesToAdd)
        {
            // A local or unmarked time is read as local and converted to UTC; an unparseable
            // string gives null.
            bool parsed = DateTime.TryParse(rawDateTime, out var answer);

            if (!parsed) return null;
            var utcValue = answer.ToUniversalTime();

            // A null minutesToAdd returns the UTC time unchanged; negative minutes move it
            // earlier.
            return minutesToAdd == null ? utcValue : utcValue.AddMinutes(minutesToAdd.Value);
        }

        /// <summary>
        /// Compares a string to a given string value using the specified comparison type.
        /// </summary>
        /// <param name="source">The source string.</param>
        /// <param name="value">The value to compare against.</param>
        /// <param name="comparison">The <see cref="StringComparison"/> to use when comparing two strings.</param>
        /// <returns></returns>
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            // A null source gives false, because the lifted comparison of null with 0 is false.
            return source?.IndexOf(value, comparison) >= 0;
        }
    }
}
