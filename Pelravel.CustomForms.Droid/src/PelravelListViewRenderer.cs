/*
 * Extends the Android list view with scroll events, a custom selection color and optional
 * scrolling when the items source changes. The renderer registers itself as the list's scroll
 * listener. OnScroll compares an estimated scroll offset with the previous one to raise ScrolledUp
 * or ScrolledDown. OnScrollStateChanged raises ScrollStarted and ScrollCompleted when the list
 * enters or leaves the idle state. The fling flag and last direction are shared state between
 * these two callbacks. When the user starts a touch scroll, the focused view is cleared and the
 * soft keyboard is hidden.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Pelravel.CustomForms.Droid;
using Pelravel.CustomForms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(PelravelListView), typeof(PelravelListViewRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Implements AbsListView.IOnScrollListener so the native list can report scroll positions and
    /// state changes directly to this renderer.
    /// </summary>
    public class PelravelListViewRenderer : Xamarin.Forms.Platform.Android.ListViewRenderer, AbsListView.IOnScrollListener
    {
        /// <summary>
        /// Scroll offset from the previous OnScroll call. It is compared with the new offset to
        /// decide the scroll direction.
        /// </summary>
        int previousDistanceFromFirstCellToTop;
        /// <summary>
        /// Last scroll state reported by OnScrollStateChanged. It starts as Idle, so the first move
        /// raises ScrollStarted.
        /// </summary>
        ScrollState currentScrollState = ScrollState.Idle;

        public PelravelListViewRenderer(Context context) : base(context) { }

        protected new PelravelListView Element => (PelravelListView)base.Element;
        /// <summary>
        /// True only while the latest reported scroll state is Fling. It is passed into every
        /// scroll event.
        /// </summary>
        bool _hasFlingOccured = false;
        /// <summary>
        /// Null until a direction has been seen, then true for up and false for down. It is reset
        /// to null when a scroll completes.
        /// </summary>
        bool? _isScrollingUp = null;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;

            UpdateScrollListener();
            UpdateSelectionDrawable();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.VisualElement.IsEnabledProperty.PropertyName)
                Enabled = Element.IsEnabled;

            if (e.PropertyName == PelravelListView.SelectedColorProperty.PropertyName)
                UpdateSelectionDrawable();

            if (e.PropertyName == Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty.PropertyName)
            {
                // An empty adapter leaves the list position unchanged.
                if (Control.Adapter.Count < 1)
                    return;

                switch (Element.ScrollToOnItemSourceChange)
                {
                    case ScrollTo.None:
                        break;

                    case ScrollTo.Top:
                        Control.SetSelection(0);
                        break;

                    case ScrollTo.Bottom:
                        // Selects the last index, so a list with 20 rows moves to position 19.
                        Control.SetSelection(Control.Adapter.Count - 1);
                        break;
                }
            }
        }

        void UpdateScrollListener()
        {
            Control.SetOnScrollListener(this);
        }

        void UpdateSelectionDrawable()
        {
            // The selector uses the selected color for the pressed, activated, selected, checked,
            // active and focused states, and transparent otherwise.
            using (var drawable = new StateListDrawable())
            {
                var pressed = new ColorDrawable(Element.SelectedColor.ToAndroid());
                var clear = new ColorDrawable(global::Android.Graphics.Color.Transparent);

                drawable.AddState(new[] { global::Android.Resource.Attribute.StatePressed }, pressed);
                drawable.AddState(new[] { global::Android.Resource.Attribute.StateActivated }, pressed);
                drawable.AddState(new[] { global::Android.Resource.Attribute.StateSelected }, pressed);
                drawable.AddState(new[] { global::Android.Resource.Attribute.StateChecked }, pressed);
                drawable.AddState(new[] { global::Android.Resource.Attribute.StateActive }, pressed);
                drawable.AddState(new[] { global::Android.Resource.Attribute.StateFocused }, pressed);
                // The empty state set matches every state. It comes last because StateListDrawable
                // uses the first entry that matches.
                drawable.AddState(new int[0], clear);

                // With the selector drawn behind the row content, the selected color shows as a
                // row background instead of covering it.
                Control.SetDrawSelectorOnTop(false);
                Control.Selector = drawable;

                pressed.Dispose();
                clear.Dispose();
            }
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            var topView = view.GetChildAt(0);
            if (topView == null)
                return;

            // Estimates the scroll offset as if every row had the top row's height. For example,
            // first visible position 3, height 100 and Top of -40 give 300 + 40 = 340.
            var distanceFromFirstCellToTop = (view.FirstVisiblePosition * topView.Height) - topView.Top;

            //We found an edge case issue here where without FirstVisiblePosition the list will "false detect" changing scrollDirecions
            //when swiping down and dragging back up slightly. 
            //Example: Having a list of modules, user wants to work on their 5th module, but they themselves already scrolled slightly to item 6
            //If you were to scroll down slightly and try to scroll back up the list will first scroll back down before properly scrolling up.

            if (distanceFromFirstCellToTop < previousDistanceFromFirstCellToTop)
            {
                // The assignment inside the argument stores the new direction and passes it to the
                // event in one step.
                Element.ScrolledUp?.Invoke(Element, new ScrolledEventArgs(_hasFlingOccured, _isScrollingUp = true));
            }
            else if (distanceFromFirstCellToTop > previousDistanceFromFirstCellToTop)
            {
                Element.ScrolledDown?.Invoke(Element, new ScrolledEventArgs(_hasFlingOccured, _isScrollingUp = false));
            }

            // The offset is stored even when it did not change, so the next call compares against
            // the latest position.
            previousDistanceFromFirstCellToTop = distanceFromFirstCellToTop;
        }

        public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            // Recomputed on every state change, so the flag drops back to false once the list
            // leaves Fling.
            _hasFlingOccured = scrollState == ScrollState.Fling;

            // A move from Idle to any other state counts as the start of a scroll. A move back to
            // Idle counts as its end, after which the direction is forgotten.
            if (currentScrollState == ScrollState.Idle && scrollState != ScrollState.Idle)
            {
                Element.ScrollStarted?.Invoke(Element, new ScrolledEventArgs(_hasFlingOccured, _isScrollingUp));
            }
            else if (currentScrollState != ScrollState.Idle && scrollState == ScrollState.Idle)
            {
                Element.ScrollCompleted?.Invoke(Element, new ScrolledEventArgs(_hasFlingOccured, _isScrollingUp));
                _isScrollingUp = null;
            }

            currentScrollState = scrollState;

            // Only a finger-driven scroll dismisses input, so flings and idle transitions leave
            // focus alone.
            if (scrollState != ScrollState.TouchScroll)
            {
                return;
            }

            var focus = FindFocus();

            if (focus == null)
            {
                return;
            }

            focus.ClearFocus();

            // Hides the keyboard for the window of the view that just lost focus.
            var manager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
            manager.HideSoftInputFromWindow(focus.WindowToken, HideSoftInputFlags.None);
        }
    }
}
