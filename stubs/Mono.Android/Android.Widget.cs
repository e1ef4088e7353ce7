// Stand-in for Mono.Android's Android.Widget: widgets hold their state (text, checked, values, filters,
// adapters) and raise their events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    /// <summary>
    /// Widgets keep only what is set on them and call their listeners and events at once on a
    /// change. CompoundButton flips Checked on each click, and the pickers and progress bar clamp
    /// values before keeping them.
    /// </summary>
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    [Flags]
    public enum ShowDividers
    {
        None = 0,
        Middle = 2,
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2,
    }

    public class TextView : View
    {
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        IInputFilter[] filters = new IInputFilter[0];
        string text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Setting the text runs it through the input filters first, as Android's setText does.</summary>
        public string Text
        {
            get => text;
            set
            {
                var newText = value ?? string.Empty;
                foreach (var filter in filters)
                    newText = filter.FilterFormatted(new Java.Lang.String(newText), 0, newText.Length, new SpannableString(string.Empty), 0, 0)?.ToString() ?? newText;
                var old = text;
                foreach (var watcher in watchers.ToList())
                    watcher.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, newText.Length);
                text = newText;
                TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(text), 0, old.Length, text.Length));
                // Each watcher gets OnTextChanged and then AfterTextChanged before the next
                // watcher runs; Android calls OnTextChanged on every watcher first, then
                // AfterTextChanged on each.
                foreach (var watcher in watchers.ToList())
                {
                    watcher.OnTextChanged(new Java.Lang.String(text), 0, old.Length, text.Length);
                    watcher.AfterTextChanged(new SpannableString(text));
                }
            }
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Hint { get; set; }

        public InputTypes InputType { get; set; }

        public GravityFlags Gravity { get; set; }

        public float TextSize { get; set; } = 14f;

        public Color TextColor { get; private set; }

        public int CompoundDrawablePadding { get; set; }

        public ColorStateList CompoundDrawableTintList { get; set; }

        public PorterDuff.Mode CompoundDrawableTintMode { get; set; }

        Drawable[] compoundDrawables = new Drawable[4];

        public Drawable[] GetCompoundDrawables() => (Drawable[])compoundDrawables.Clone();

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables = new[] { left, top, right, bottom };
        }

        /// <summary>
        /// Drawable bounds are not set here, unlike Android, which sets each drawable to its
        /// intrinsic size.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            SetCompoundDrawables(left, top, right, bottom);
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public IInputFilter[] GetFilters() => (IInputFilter[])filters.Clone();

        public void SetFilters(IInputFilter[] value)
        {
            filters = value ?? new IInputFilter[0];
        }

        public void AddTextChangedListener(ITextWatcher watcher)
        {
            watchers.Add(watcher);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public int SelectionStart { get; private set; }

        /// <summary>
        /// Any index is kept here; Android throws when it lies outside the text.
        /// </summary>
        public void SetSelection(int index)
        {
            SelectionStart = index;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        readonly List<IOnCheckedChangeListener> listeners = new List<IOnCheckedChangeListener>();
        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
            Click += (sender, e) => Checked = !Checked;
        }

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>A change is reported to the listener and the CheckedChange handlers.</summary>
        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                foreach (var listener in listeners.ToList())
                    listener.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public ColorStateList ButtonTintList { get; set; }

        public PorterDuff.Mode ButtonTintMode { get; set; }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            listeners.Clear();
            if (listener != null)
                listeners.Add(listener);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType()
            {
            }

            public static ScaleType Center { get; } = new ScaleType();
        }

        public ScaleType Scale { get; private set; }

        public Color? ColorFilter { get; private set; }

        public void SetScaleType(ScaleType scaleType)
        {
            Scale = scaleType;
        }

        /// <summary>
        /// The mode is ignored; Android applies the color with it as a PorterDuff filter.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = color;
        }

        public void ClearColorFilter()
        {
            ColorFilter = null;
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public float Weight { get; }
        }

        public Orientation Orientation { get; set; }

        public ShowDividers ShowDividers { get; set; }

        public int DividerPadding { get; set; }

        public GravityFlags Gravity { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Lowering Max leaves Progress above it here; Android's setMax also lowers the progress.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Progress
        {
            get => progress;
            set => progress = System.Math.Clamp(value, 0, Max);
        }

        public Drawable ProgressDrawable { get; set; }

        public ColorStateList ProgressTintList { get; set; }

        public PorterDuff.Mode ProgressTintMode { get; set; }

        public ColorStateList ProgressBackgroundTintList { get; set; }

        public ColorStateList IndeterminateTintList { get; set; }

        public PorterDuff.Mode IndeterminateTintMode { get; set; }

        /// <summary>
        /// animate is ignored; nothing is animated.
        /// </summary>
        public void SetProgress(int value, bool animate)
        {
            Progress = value;
        }
    }

    public class NumberPicker : LinearLayout
    {
        readonly List<IOnValueChangeListener> listeners = new List<IOnValueChangeListener>();
        int value;

        public NumberPicker(Context context) : base(context)
        {
        }

        public interface IOnValueChangeListener : Android.Runtime.IJavaObject
        {
            void OnValueChange(NumberPicker picker, int oldVal, int newVal);
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public bool WrapSelectorWheel { get; set; }

        public string[] DisplayedValues { get; private set; }

        /// <summary>A new value is kept within MinValue and MaxValue and reported to the listener.</summary>
        public int Value
        {
            get => value;
            set
            {
                var old = this.value;
                // Android wraps an out-of-range value when WrapSelectorWheel is set, and it calls
                // no listener for a value set from code. Here the value is always clamped and each
                // change is reported: MinValue 1, MaxValue 5, Value = 9 gives 5.
                this.value = System.Math.Clamp(value, MinValue, System.Math.Max(MinValue, MaxValue));
                if (old != this.value)
                    foreach (var listener in listeners.ToList())
                        listener.OnValueChange(this, old, this.value);
            }
        }

        public void SetDisplayedValues(string[] displayedValues)
        {
            DisplayedValues = displayedValues;
        }

        public void SetOnValueChangedListener(IOnValueChangeListener listener)
        {
            listeners.Clear();
            if (listener != null)
                listeners.Add(listener);
        }
    }

    public class DatePicker : FrameLayout
    {
        IOnDateChangedListener listener;
        DateTime date = DateTime.Today;

        public DatePicker(Context context) : base(context)
        {
        }

        public interface IOnDateChangedListener : Android.Runtime.IJavaObject
        {
            void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth);
        }

        /// <summary>The chosen day; setting it reports it to the listener with a 0-based month.</summary>
        public DateTime DateTime
        {
            get => date;
            set
            {
                date = value.Date;
                listener?.OnDateChanged(this, date.Year, date.Month - 1, date.Day);
            }
        }

        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener onDateChangedListener)
        {
            date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            listener = onDateChangedListener;
        }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context)
        {
        }

        public int Hour { get; set; }

        public int Minute { get; set; }

        public Integer CurrentHour
        {
            get => new Integer(Hour);
            set => Hour = value.IntValue();
        }

        public Integer CurrentMinute
        {
            get => new Integer(Minute);
            set => Minute = value.IntValue();
        }

        public bool Is24HourView { get; private set; }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView)
        {
            Is24HourView = is24HourView.BooleanValue();
        }
    }

    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
    }

    public interface IListAdapter : IAdapter
    {
    }

    public class AbsListView : ViewGroup
    {
        IOnScrollListener scrollListener;

        public AbsListView(Context context) : base(context)
        {
        }

        public interface IOnScrollListener : Android.Runtime.IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);

            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }

        public int FirstVisiblePosition { get; protected set; }

        public Drawable Selector { get; set; }

        public bool DrawSelectorOnTop { get; private set; }

        public void SetDrawSelectorOnTop(bool onTop)
        {
            DrawSelectorOnTop = onTop;
        }

        /// <summary>
        /// Android calls the new listener at once; here it is only stored and never called.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener listener)
        {
            scrollListener = listener;
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        /// <summary>Brings the row to the top of the list.</summary>
        public void SetSelection(int position)
        {
            // No adapter or Count check is made; Android does nothing when there is no adapter.
            FirstVisiblePosition = position;
        }
    }
}
