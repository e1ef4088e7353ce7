// Stand-in for Mono.Android's Android.Text: text as plain strings, and the platform's input filters doing
// their real work.
using System;
using Java.Lang;

namespace Android.Text
{
    /// <summary>
    /// Text is plain strings with no spans, and the all-caps and length filters work out their
    /// replacements from the characters alone.
    /// </summary>
    public interface ISpanned : ICharSequence
    {
    }

    public interface IEditable : ISpanned
    {
    }

    public interface IInputFilter : Android.Runtime.IJavaObject
    {
        /// <summary>Null keeps source[start, end) as typed; anything else replaces it.</summary>
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);

        void BeforeTextChanged(ICharSequence s, int start, int count, int after);

        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    /// <summary>A text that is its characters, as the views hold it.</summary>
    public sealed class SpannableString : Java.Lang.String, IEditable
    {
        public SpannableString(string text) : base(text)
        {
        }
    }

    [Flags]
    public enum InputTypes
    {
        ClassNumber = 0x2,
        NumberFlagSigned = 0x1000,
        NumberFlagDecimal = 0x2000,
        TextFlagNoSuggestions = 0x80000,
    }

    public class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var text = source.ToString().Substring(start, end - start);
            var upper = text.ToUpperInvariant();
            return upper == text ? null : new Java.Lang.String(upper);
        }
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int max;

        public InputFilterLengthFilter(int max)
        {
            this.max = max;
        }

        /// <summary>Keeps as much of the new text as fits in max characters.</summary>
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var keep = max - (dest.Length() - (dend - dstart));
            if (keep <= 0)
                return new Java.Lang.String(string.Empty);
            if (keep >= end - start)
                return null;
            // Android steps back one character when the cut would split a surrogate pair, but here
            // the cut falls at exactly keep characters.
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(ICharSequence text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public ICharSequence Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }

    public class TextUtils : Java.Lang.Object
    {
        public static string Concat(params string[] text) => string.Concat(text);
    }
}
