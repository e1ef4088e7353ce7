// Stand-in for Mono.Android's Java.Util.Regex: patterns run on .NET's Regex, whose syntax covers the
// patterns the parts write.
namespace Java.Util.Regex
{
    public sealed class Pattern : Java.Lang.Object
    {
        readonly string pattern;

        Pattern(string pattern)
        {
            this.pattern = pattern;
        }

        public static Pattern Compile(string regex) => new Pattern(regex);

        public Matcher Matcher(string input) => new Matcher(pattern, input);
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly string pattern;
        readonly string input;

        internal Matcher(string pattern, string input)
        {
            this.pattern = pattern;
            this.input = input;
        }

        /// <summary>True when the whole input matches, as Java's matches() asks.</summary>
        public bool Matches() => System.Text.RegularExpressions.Regex.IsMatch(input, @"\A(?:" + pattern + @")\z");
    }
}
