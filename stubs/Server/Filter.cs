// Stand-in for the app's web API (see README): the $filter language the client builds, parsed and
// evaluated against stored rows. eq/ne/gt/ge/lt/le, and/or/not in either case, parentheses,
// startswith(), quoted and bare literals, and paths through parent links and child lists ("any").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Server
{
    /// <summary>A parsed $filter: a predicate over one row of an entity set.</summary>
    public abstract class Filter
    {
        public abstract bool Matches(EntityStore store, string entity, JsonObject row);

        public static Filter Parse(string text)
        {
            var parser = new Parser(Tokenize(text));
            var filter = parser.ParseOr();
            if (!parser.AtEnd)
            {
                throw new FormatException($"Unexpected '{parser.Peek.Text}' in filter: {text}");
            }
            return filter;
        }

        sealed class Token
        {
            public string Text;
            public bool Quoted;
            public override string ToString() => Text;
        }

        static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '(' || c == ')' || c == ',')
                {
                    tokens.Add(new Token { Text = c.ToString() });
                    i++;
                }
                else if (c == '\'')
                {
                    var value = new StringBuilder();
                    i++;
                    while (i < text.Length)
                    {
                        if (text[i] == '\'')
                        {
                            // Two quotes stand for one quote inside the string.
                            if (i + 1 < text.Length && text[i + 1] == '\'')
                            {
                                value.Append('\'');
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        value.Append(text[i++]);
                    }
                    i++;
                    tokens.Add(new Token { Text = value.ToString(), Quoted = true });
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != '(' && text[i] != ')' && text[i] != ',')
                    {
                        i++;
                    }
                    tokens.Add(new Token { Text = text.Substring(start, i - start) });
                }
            }
            return tokens;
        }

        static readonly string[] Comparisons = { "eq", "ne", "gt", "ge", "lt", "le" };
        static readonly Regex DatePart = new Regex(@"^\d{4}-\d{2}-\d{2}$");
        static readonly Regex TimePart = new Regex(@"^\d{1,2}:\d{2}(:\d{2}(\.\d+)?)?Z?$");

        sealed class Parser
        {
            readonly List<Token> _tokens;
            int _position;

            public Parser(List<Token> tokens)
            {
                _tokens = tokens;
            }

            public bool AtEnd => _position >= _tokens.Count;

            public Token Peek => AtEnd ? new Token { Text = "" } : _tokens[_position];

            Token Next()
            {
                if (AtEnd)
                {
                    throw new FormatException("The filter ends too early.");
                }
                return _tokens[_position++];
            }

            bool IsWord(string word) => !AtEnd && !Peek.Quoted && string.Equals(Peek.Text, word, StringComparison.OrdinalIgnoreCase);

            void Expect(string text)
            {
                if (Next().Text != text)
                {
                    throw new FormatException($"Expected '{text}' in filter.");
                }
            }

            public Filter ParseOr()
            {
                var left = ParseAnd();
                while (IsWord("or"))
                {
                    _position++;
                    left = new Logical(left, ParseAnd(), false);
                }
                return left;
            }

            Filter ParseAnd()
            {
                var left = ParseUnary();
                while (IsWord("and"))
                {
                    _position++;
                    left = new Logical(left, ParseUnary(), true);
                }
                return left;
            }

            Filter ParseUnary()
            {
                if (IsWord("not"))
                {
                    _position++;
                    return new Not(ParseUnary());
                }
                if (!AtEnd && !Peek.Quoted && Peek.Text == "(")
                {
                    _position++;
                    var inner = ParseOr();
                    Expect(")");
                    return inner;
                }

                var first = Next();
                if (!AtEnd && Peek.Text == "(" && !Peek.Quoted)
                {
                    // A function call: startswith(Path, 'text'), optionally compared with a literal.
                    _position++;
                    var path = Next().Text;
                    Expect(",");
                    var argument = ParseLiteral();
                    Expect(")");
                    var call = new StartsWith(first.Text, path, argument);
                    if (Comparisons.Any(IsWord))
                    {
                        var op = Next().Text.ToLowerInvariant();
                        return new FunctionComparison(call, op, ParseLiteral());
                    }
                    return call;
                }

                var opToken = Next();
                var oper = opToken.Text.ToLowerInvariant();
                if (!Comparisons.Contains(oper))
                {
                    throw new FormatException($"Unknown operator '{opToken.Text}' in filter.");
                }
                return new Comparison(first.Text.Split('/'), oper, ParseLiteral());
            }

            Literal ParseLiteral()
            {
                var token = Next();
                if (token.Quoted)
                {
                    return new Literal(token.Text);
                }
                var text = token.Text;
                // An unquoted date may be followed by its time after a space: 2024-02-15 14:05:07.
                if (DatePart.IsMatch(text) && !AtEnd && !Peek.Quoted && TimePart.IsMatch(Peek.Text))
                {
                    text += " " + Next().Text;
                }
                if (text.Equals("null", StringComparison.OrdinalIgnoreCase))
                {
                    return new Literal(null);
                }
                if (bool.TryParse(text, out bool flag))
                {
                    return new Literal(flag);
                }
                if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number) && !text.Contains(','))
                {
                    return new Literal(number);
                }
                // Anything else is a bare word standing for a string: B, N/A, a GUID, an ISO date.
                return new Literal(text);
            }
        }

        sealed class Logical : Filter
        {
            readonly Filter _left, _right;
            readonly bool _isAnd;

            public Logical(Filter left, Filter right, bool isAnd)
            {
                _left = left;
                _right = right;
                _isAnd = isAnd;
            }

            public override bool Matches(EntityStore store, string entity, JsonObject row) =>
                _isAnd ? _left.Matches(store, entity, row) && _right.Matches(store, entity, row)
                       : _left.Matches(store, entity, row) || _right.Matches(store, entity, row);
        }

        sealed class Not : Filter
        {
            readonly Filter _inner;

            public Not(Filter inner)
            {
                _inner = inner;
            }

            public override bool Matches(EntityStore store, string entity, JsonObject row) => !_inner.Matches(store, entity, row);
        }

        sealed class Comparison : Filter
        {
            readonly string[] _path;
            readonly string _operator;
            readonly Literal _value;

            public Comparison(string[] path, string op, Literal value)
            {
                _path = path;
                _operator = op;
                _value = value;
            }

            // A path through a child list holds when any row on it holds.
            public override bool Matches(EntityStore store, string entity, JsonObject row) =>
                store.ResolvePath(entity, row, _path).Any(value => Literal.Compare(value, _operator, _value));
        }

        sealed class StartsWith : Filter
        {
            readonly string _function;
            readonly string[] _path;
            readonly Literal _argument;

            public StartsWith(string function, string path, Literal argument)
            {
                if (!function.Equals("startswith", StringComparison.OrdinalIgnoreCase))
                {
                    throw new FormatException($"Unknown function '{function}' in filter.");
                }
                _function = function;
                _path = path.Split('/');
                _argument = argument;
            }

            public override bool Matches(EntityStore store, string entity, JsonObject row) =>
                store.ResolvePath(entity, row, _path).Any(value =>
                    value is JsonValue && _argument.Value != null &&
                    Literal.Text(value).StartsWith(Convert.ToString(_argument.Value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase));
        }

        sealed class FunctionComparison : Filter
        {
            readonly Filter _call;
            readonly string _operator;
            readonly Literal _value;

            public FunctionComparison(Filter call, string op, Literal value)
            {
                _call = call;
                _operator = op;
                _value = value;
            }

            public override bool Matches(EntityStore store, string entity, JsonObject row) =>
                Literal.Compare(JsonValue.Create(_call.Matches(store, entity, row)), _operator, _value);
        }
    }

    /// <summary>A filter literal and the loose comparison of a stored value with it.</summary>
    public sealed class Literal
    {
        public Literal(object value)
        {
            Value = value;
        }

        /// <summary>null, bool, decimal or string.</summary>
        public object Value { get; }

        static readonly string[] DateFormats = { "MM/dd/yyyy h:mm:ss tt", "M/d/yyyy h:mm:ss tt", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd'T'HH:mm:ss", "yyyy-MM-dd" };
        static readonly Regex IsoDate = new Regex(@"^\d{4}-\d{2}-\d{2}");

        public static string Text(JsonNode node) =>
            node is JsonValue value && value.GetValueKind() == System.Text.Json.JsonValueKind.String ? value.GetValue<string>() : node?.ToJsonString();

        /// <summary>Reads a date the way the client writes them: ISO from bodies, invariant US in filters. Unzoned means UTC.</summary>
        public static bool TryParseDate(string text, out DateTime date)
        {
            var styles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
            return DateTime.TryParseExact(text, DateFormats, CultureInfo.InvariantCulture, styles, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, styles, out date);
        }

        public static bool Compare(JsonNode stored, string op, Literal literal)
        {
            bool storedIsNull = stored == null || stored.GetValueKind() == System.Text.Json.JsonValueKind.Null;
            if (literal.Value == null || storedIsNull)
            {
                bool bothNull = literal.Value == null && storedIsNull;
                return op == "eq" ? bothNull : op == "ne" && !bothNull;
            }
            if (!(stored is JsonValue))
            {
                return false;
            }

            int? order = null;
            var kind = stored.GetValueKind();
            var literalText = Convert.ToString(literal.Value, CultureInfo.InvariantCulture);
            if (kind == System.Text.Json.JsonValueKind.True || kind == System.Text.Json.JsonValueKind.False)
            {
                if (bool.TryParse(literalText, out bool flag))
                {
                    order = (kind == System.Text.Json.JsonValueKind.True).CompareTo(flag);
                }
            }
            else if (kind == System.Text.Json.JsonValueKind.Number)
            {
                if (decimal.TryParse(literalText, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal number))
                {
                    order = decimal.Parse(stored.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture).CompareTo(number);
                }
            }
            else
            {
                var text = stored.GetValue<string>();
                if (IsoDate.IsMatch(text) && TryParseDate(text, out DateTime storedDate) && TryParseDate(literalText, out DateTime literalDate))
                {
                    order = storedDate.CompareTo(literalDate);
                }
                else
                {
                    order = string.Compare(text, literalText, StringComparison.OrdinalIgnoreCase);
                }
            }

            if (order == null)
            {
                // Values of unlike kinds are unequal and unordered.
                return op == "ne";
            }
            switch (op)
            {
                case "eq": return order == 0;
                case "ne": return order != 0;
                case "gt": return order > 0;
                case "ge": return order >= 0;
                case "lt": return order < 0;
                default: return order <= 0;
            }
        }
    }
}
