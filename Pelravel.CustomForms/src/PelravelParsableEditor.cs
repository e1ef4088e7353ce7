/*
 * Editor that matches its Text against a bindable regex pattern and options and returns the
 * matched substrings. CurrentRegex builds the Regex on demand and caches it. It rebuilds only when
 * RegexPattern differs from the last pattern it saw, and GetMatches goes through that cache. This
 * class stores the parse delay and CapturedMatches but never reads or writes them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public class PelravelParsableEditor : PelravelEditor
    {
        /// <summary>
        /// Last pattern CurrentRegex built from; comparing it with RegexPattern shows whether
        /// _currentRegex is stale.
        /// </summary>
        private string _prevRegex = string.Empty;
        private Regex _currentRegex;

        public static readonly BindableProperty RegexPatternProperty =
            BindableProperty.Create(
                nameof(RegexPattern),
                typeof(string),
                typeof(PelravelParsableEditor),
                null,
                BindingMode.TwoWay);
        public static readonly BindableProperty RegexConfigProperty =
            BindableProperty.Create(
                nameof(RegexConfig),
                typeof(RegexOptions),
                typeof(PelravelParsableEditor),
                RegexOptions.None,
                BindingMode.TwoWay);
        public static readonly BindableProperty MillisecondsDelayBeforeRegexParseProperty =
            BindableProperty.Create(
                nameof(MillisecondsDelayBeforeRegexParse),
                typeof(int),
                typeof(PelravelParsableEditor),
                1000,
                BindingMode.TwoWay);
        /// <summary>
        /// Defaults to an empty sequence, not null.
        /// </summary>
        public static readonly BindableProperty CapturedMatchesProperty =
            BindableProperty.Create(
                nameof(CapturedMatches),
                typeof(IEnumerable<string>),
                typeof(PelravelParsableEditor),
                Enumerable.Empty<string>(),
                BindingMode.TwoWay);

        public string RegexPattern
        {
            get => (string)GetValue(RegexPatternProperty);
            set => SetValue(RegexPatternProperty, value);
        }

        public RegexOptions RegexConfig
        {
            get => (RegexOptions)GetValue(RegexConfigProperty);
            set => SetValue(RegexConfigProperty, value);
        }

        public int MillisecondsDelayBeforeRegexParse
        {
            get => (int)GetValue(MillisecondsDelayBeforeRegexParseProperty);
            set => SetValue(MillisecondsDelayBeforeRegexParseProperty, value);
        }

        public IEnumerable<string> CapturedMatches
        {
            get => (IEnumerable<string>)GetValue(CapturedMatchesProperty);
            set => SetValue(CapturedMatchesProperty, value);
        }

        public Regex CurrentRegex
        {
            get
            {
                // Only the pattern is compared, so changing RegexConfig alone keeps the old Regex.
                // If the constructor throws for an invalid pattern, _prevRegex stays unchanged and
                // the next access tries again.
                if (_prevRegex != RegexPattern)
                {
                    _currentRegex = RegexPattern == null ? null : new Regex(RegexPattern, RegexConfig);
                    _prevRegex = RegexPattern;
                }

                return _currentRegex;
            }
        }

        public virtual IEnumerable<string> GetMatches()
        {
            // Empty when Text is null or the pattern is null or empty. Otherwise it yields each
            // match's Value in order; for example, \d+ on "a12b3" gives "12" then "3".
            return Text != null && !string.IsNullOrEmpty(RegexPattern)
                        ? CurrentRegex
                          ?.Matches(Text)
                           ?.Cast<Match>()
                            ?.Select(m => m.Value) ?? Enumerable.Empty<string>()
                        : Enumerable.Empty<string>();
        }
    }
}
