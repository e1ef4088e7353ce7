using System.Globalization;
using System.Linq;
using Android.Text;
using Android.Widget;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid.Extensions;
using Xunit;

namespace ServicePro.Tests.CustomForms
{
    public class InputFilterTests
    {
        public InputFilterTests()
        {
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

        static EditText NumberField(int? decimalPrecision, double? max, double? min, bool allowNegative)
        {
            var field = new EditText(new Android.App.Activity());
            field.SetInputFilters(decimalPrecision, max, min, allowNegative);
            return field;
        }

        [Fact]
        public void DecimalDigitsKeepsTheFractionToThePrecisionAndTheSignToItsFlag()
        {
            var field = NumberField(2, null, null, true);

            Assert.Equal("12.34", Type(field, "12.3", "4"));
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
            Assert.Equal("100", Type(NumberField(null, 100, null, true), "10", "0"));
            Assert.Equal("-", Type(NumberField(null, 100, null, true), "", "-"));
            Assert.Equal("0", Type(NumberField(null, 100, null, false), "", "-5"));
        }

        [Fact]
        public void MinPutsTheMinimumInAnEmptyFieldForALowerValue()
        {
            Assert.Equal("5", Type(NumberField(null, null, 5, true), "", "3"));
            Assert.Equal("7", Type(NumberField(null, null, 5, true), "", "7"));
            Assert.Equal("-", Type(NumberField(null, null, 5, true), "", "-"));
            Assert.Equal("1", Type(NumberField(null, null, 5, true), "1", "x"));
        }

        [Fact]
        public void LowercaseCasingLowersTypedAndSetTextAndReplacesAnUppercaseFilter()
        {
            var field = new EditText(new Android.App.Activity());
            field.SetInputFilters(10, CaseSensitivity.Uppercase, true);
            field.SetInputFilters(CaseSensitivity.Lowercase, true);

            Assert.Equal("ab c", Type(field, "ab", " C"));
            field.Text = "Hello World, Again";
            Assert.Equal("hello world, again".Substring(0, 10), field.Text);
            Assert.Contains(field.GetFilters(), f => f is InputFilterLengthFilter);
            Assert.DoesNotContain(field.GetFilters(), f => f is InputFilterAllCaps);
        }
    }
}
