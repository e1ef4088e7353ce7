/*
 * Detects when an entry's text crosses between empty and non-empty, and treats null and "" as
 * equally empty.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Forms.Extensions
{
    public static class TextChangedEventArgsExtensions
    {
        public static bool BecameNonEmpty(this TextChangedEventArgs source)
        {
            // For example, null to "a" returns true, while "a" to "ab" returns false.
            return (String.IsNullOrEmpty(source.OldTextValue) && !String.IsNullOrEmpty(source.NewTextValue));
        }

        public static bool BecameEmpty(this TextChangedEventArgs source)
        {
            return (!String.IsNullOrEmpty(source.OldTextValue) && String.IsNullOrEmpty(source.NewTextValue));
        }
    }
}
