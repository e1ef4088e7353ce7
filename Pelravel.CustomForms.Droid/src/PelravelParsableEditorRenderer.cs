/*
 * Hooks the parsable editor's text changes and debounces them, so that the element's regex matches
 * are recomputed only after typing has paused. Each text change replaces a Java timer whose task
 * hands the work back to a Handler created on the thread that raised the change. That Handler then
 * stores the element's GetMatches result in its CapturedMatches property. Subscriptions are moved
 * from old to new elements in OnElementChanged and removed on Dispose.
 */
using Android.Content;
using Java.Util;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Timer = Java.Util.Timer;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelParsableEditor), typeof(Pelravel.CustomForms.Droid.PelravelParsableEditorRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelParsableEditorRenderer : PelravelEditorRenderer
    {
        /// <summary>
        /// Holds the single pending debounce timer; each text change replaces it.
        /// </summary>
        private Timer _regexDelayTimer;

        public PelravelParsableEditorRenderer(Context context) : base(context)
        {
        }

        protected PelravelParsableEditor Element => base.Element as PelravelParsableEditor;

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                Element.TextChanged -= OnElementTextChanged;
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                e.OldElement.TextChanged -= OnElementTextChanged;
            }

            if (e.NewElement != null)
            {
                Element.TextChanged += OnElementTextChanged;
            }
        }

        /// <summary>
        /// Cancelling the previous timer and scheduling a fresh one means only a pause longer than
        /// MillisecondsDelayBeforeRegexParse triggers a parse. For example, with a 500 ms delay and
        /// edits at 0, 200 and 400 ms, GetMatches runs once, at about 900 ms.
        /// </summary>
        protected void OnElementTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_regexDelayTimer != null)
            {
                _regexDelayTimer.Cancel();
            }

            _regexDelayTimer = new Timer();
            _regexDelayTimer.Schedule(new TextChangedTimerTask(Element, new Android.OS.Handler()), Element.MillisecondsDelayBeforeRegexParse);
        }

        private class TextChangedTimerTask : TimerTask
        {
            private PelravelParsableEditor _element;
            private Android.OS.Handler _handler;

            public TextChangedTimerTask(PelravelParsableEditor element, Android.OS.Handler handler)
            {
                _element = element;
                _handler = handler;
            }

            public override void Run()
            {
                // Run executes on the timer's background thread, so the assignment is posted to
                // the Handler and runs on the thread whose looper that Handler was bound to.
                _handler.PostDelayed(() => _element.CapturedMatches = _element.GetMatches(), 0);
            }
        }
    }
}
