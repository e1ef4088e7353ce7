/*
 * Checks the Android input filters that the entry renderers install, by passing typed text through
 * a native field's filters the way the editor does. Number fields are built from a
 * PelravelNumberEntry's precision, bounds and sign flag. A text field's case setting is changed
 * after the renderer has its element, to see that the filters follow it. Parsing depends on the
 * current culture, which each test starts as en-US.
 */
using System.Globalization;
using Android.Text;
using Android.Widget;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Xunit;

namespace ServicePro.Tests.CustomForms
{
    public class InputFilterTests
    {
        public InputFilterTests()
        {
            // xUnit makes a new instance for each test, so the culture that the comma test sets
            // does not carry into the others.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        }

        /// <summary>Types text at the end of what the field holds, running its filters as Android's editor
        /// does: each filter may replace the typed text, an empty result drops it.</summary>
        static string Type(EditText field, string current, string typed)
        {
            Java.Lang.ICharSequence source = new Java.Lang.String(typed);
            foreach (var filter in field.GetFilters())
                source = filter.FilterFormatted(source, 0, source.Length(), new SpannableString(current), current.Length, current.Length) ?? source;
            return current + source.ToString();
        }

        /// <summary>The native field of a number entry, as its renderer sets it up.</summary>
        static EditText NumberField(int? decimalPrecision, double? max, double? min, bool allowNegative)
        {
            var renderer = new PelravelNumberEntryRenderer(new Android.App.Activity());
            renderer.SetElement(new PelravelNumberEntry { DecimalPrecision = decimalPrecision, Max = max, Min = min, AllowNegativeValue = allowNegative });
            return renderer.Control;
        }

        [Fact]
        public void DecimalDigitsKeepsTheFractionToThePrecisionAndTheSignToItsFlag()
        {
            var field = NumberField(2, null, null, true);

            Assert.Equal("12.34", Type(field, "12.3", "4"));
            // With precision 2, a third fraction digit is dropped, so 12.34 stays. A lone minus is
            // kept while negatives are allowed, and a letter is dropped.
            Assert.Equal("12.34", Type(field, "12.34", "5"));
            Assert.Equal("12.", Type(field, "12", "."));
            Assert.Equal("-", Type(field, "", "-"));
            Assert.Equal("1", Type(field, "1", "a"));
            Assert.Equal("", Type(NumberField(2, null, null, false), "", "-"));
        }

        [Fact]
        public void MaxDropsInputThatWouldPassItAndTurnsABarredNegativeIntoZero()
        {
            Assert.Equal("99", Type(NumberField(null, 100, null, true), "9", "9"));
            Assert.Equal("99", Type(NumberField(null, 100, null, true), "99", "9"));
            // Max is inclusive: 10 then 0 makes 100 and is kept, while 99 then 9 makes 999 and is
            // dropped.
            Assert.Equal("100", Type(NumberField(null, 100, null, true), "10", "0"));
            Assert.Equal("-", Type(NumberField(null, 100, null, true), "", "-"));
            Assert.Equal("0", Type(NumberField(null, 100, null, false), "", "-5"));

            var renderer = new PelravelNumberEntryRenderer(new Android.App.Activity());
            var entry = new PelravelNumberEntry();
            renderer.SetElement(entry);
            Assert.Equal("999", Type(renderer.Control, "99", "9"));
            // Max set after SetElement still applies, so the renderer follows the entry's property
            // change.
            entry.Max = 100;
            Assert.Equal("99", Type(renderer.Control, "99", "9"));
        }

        [Fact]
        public void MinPutsTheMinimumInAnEmptyFieldForALowerValue()
        {
            // With min 5 on an empty field, typing 3 gives the minimum 5, 7 is kept, and a lone
            // minus is kept.
            Assert.Equal("5", Type(NumberField(null, null, 5, true), "", "3"));
            Assert.Equal("5", Type(NumberField(null, null, 5, false), "", "3"));
            Assert.Equal("7", Type(NumberField(null, null, 5, true), "", "7"));
            Assert.Equal("-", Type(NumberField(null, null, 5, true), "", "-"));
            Assert.Equal("1", Type(NumberField(null, null, 5, true), "1", "x"));
        }

        [Fact]
        public void MaxAndMinTakeADecimalCommaInACommaCulture()
        {
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");

            // In de-DE the comma is the decimal separator: 1,5 is under the max and 5,5 is at or
            // above the min, so both are kept.
            Assert.Equal("1,5", Type(NumberField(null, 100, null, true), "1", ",5"));
            Assert.Equal("5,5", Type(NumberField(null, null, 5, true), "5", ",5"));
        }

        [Fact]
        public void LowercaseCasingLowersTypedAndSetTextAndReplacesTheUppercaseFilter()
        {
            var renderer = new PelravelEntryRenderer(new Android.App.Activity());
            var entry = new PelravelEntry { CaseSensitivity = CaseSensitivity.Uppercase };
            renderer.SetElement(entry);
            Assert.Equal("AB C", Type(renderer.Control, "AB", " c"));

            entry.CaseSensitivity = CaseSensitivity.Lowercase;

            Assert.Equal("ab c", Type(renderer.Control, "ab", " C"));
            renderer.Control.Text = "Hello World";
            Assert.Equal("hello world", renderer.Control.Text);
            // Switching to lowercase also removes the all-caps filter that was set up for
            // uppercase.
            Assert.DoesNotContain(renderer.Control.GetFilters(), f => f is InputFilterAllCaps);
        }
    }
}
