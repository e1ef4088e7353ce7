// Stand-in for Mono.Android's Android.Views: views hold their state (id, tag, text, children, listeners)
// and nothing is drawn. LayoutInflater builds views from a part's layout files, which the Android build
// step embeds beside its Resource class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    /// <summary>
    /// Views keep only what is set on them and the tree AddView builds. The Find methods search
    /// that tree depth-first, a parent before its children. LayoutInflater builds such a tree from
    /// an embedded layout, reading only element names and android:id.
    /// </summary>
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Center = 0x11,
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 0x20000,
        AfterDescendants = 0x40000,
        BlockDescendants = 0x60000,
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; set; }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public class View : Java.Lang.Object
    {
        readonly List<IOnClickListener> clickListeners = new List<IOnClickListener>();

        public View(Context context)
        {
            Context = context;
        }

        public interface IOnClickListener : Android.Runtime.IJavaObject
        {
            void OnClick(View v);
        }

        public Context Context { get; }

        /// <summary>
        /// Ids start at 0 here, not at Android's View.NO_ID (-1), so FindViewById(0) finds the
        /// first view without an id.
        /// </summary>
        public int Id { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public ViewGroup Parent { get; internal set; }

        public bool Enabled { get; set; } = true;

        public bool Focusable { get; set; } = true;

        public bool Clickable { get; set; }

        public bool IsFocused { get; private set; }

        public ViewStates Visibility { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public Drawable Background { get; private set; }

        public ColorStateList BackgroundTintList { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public float ScaleX { get; set; } = 1f;

        public float ScaleY { get; set; } = 1f;

        public int Top { get; set; }

        public int Height { get; set; }

        public (int Left, int Top, int Right, int Bottom) Padding { get; private set; }

        /// <summary>The window the view is shown in; one per stand-in screen.</summary>
        public Android.OS.IBinder WindowToken { get; } = null;

        public event EventHandler Click;

        public bool HasOnClickListeners => Click != null || clickListeners.Count > 0;

        public void SetOnClickListener(IOnClickListener listener)
        {
            clickListeners.Clear();
            if (listener != null)
                clickListeners.Add(listener);
        }

        /// <summary>A tap: runs the click handlers of an enabled view.</summary>
        public virtual bool PerformClick()
        {
            // Android's performClick calls the listener of a disabled view too; here a disabled
            // view runs nothing and gives false.
            if (!Enabled || !HasOnClickListeners)
                return false;
            Click?.Invoke(this, EventArgs.Empty);
            foreach (var listener in clickListeners.ToList())
                listener.OnClick(this);
            return true;
        }

        public void SetBackground(Drawable background)
        {
            Background = background;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            Padding = (left, top, right, bottom);
        }

        /// <summary>
        /// Android gives focus to one view per window and checks visibility; here only Focusable
        /// counts and other views keep their focus.
        /// </summary>
        public bool RequestFocus()
        {
            IsFocused = Focusable;
            return IsFocused;
        }

        public void ClearFocus()
        {
            IsFocused = false;
        }

        /// <summary>The focused view at or under this one, if any.</summary>
        public View FindFocus() => FindViewTraversal(v => v.IsFocused);

        public void JumpDrawablesToCurrentState()
        {
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(v => v.Id == id) as T;

        /// <summary>
        /// A null tag matches the first untagged view here, while Android's findViewWithTag gives
        /// null for a null tag.
        /// </summary>
        public View FindViewWithTag(Java.Lang.Object tag) => FindViewTraversal(v => Equals(v.Tag, tag));

        internal virtual View FindViewTraversal(Func<View, bool> predicate) => predicate(this) ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }

            public int RightMargin { get; set; }
        }

        public DescendantFocusability DescendantFocusability { get; set; }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// Android throws when the child already has a parent; here it is added anyway and stays
        /// listed in the old parent.
        /// </summary>
        public virtual void AddView(View child)
        {
            child.Parent = this;
            children.Add(child);
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        internal override View FindViewTraversal(Func<View, bool> predicate)
        {
            if (predicate(this))
                return this;
            foreach (var child in children)
            {
                var found = child.FindViewTraversal(predicate);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        /// <summary>Builds the views of the layout with that id: each element becomes the view class of its
        /// name, with its android:id; attachToRoot adds the result to root.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var (assembly, field) = FindResource("Layout", f => (int)f.GetValue(null) == resource, AppDomain.CurrentDomain.GetAssemblies())
                ?? throw new InflateException("No layout with id " + resource + ".");
            using var stream = assembly.GetManifestResourceStream("layout/" + field.Name + ".xml")
                ?? throw new InflateException("Layout " + field.Name + " is not embedded in " + assembly.GetName().Name + ".");
            var view = Create(XDocument.Load(stream).Root, assembly);
            // When attaching, Android returns root rather than the inflated view; here the
            // inflated view is returned either way.
            if (root != null && attachToRoot)
                root.AddView(view);
            return view;
        }

        View Create(XElement element, Assembly resources)
        {
            var typeName = element.Name.LocalName;
            typeName = typeName.StartsWith("com.") ? typeName.Substring(4) : typeName;
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => typeof(View).IsAssignableFrom(t)
                && (t.FullName.Equals(typeName, StringComparison.OrdinalIgnoreCase) || t.FullName == "Android.Widget." + typeName || t.FullName == "Android.Views." + typeName))
                ?? throw new InflateException("No view class " + typeName + ".");
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(XName.Get("id", AndroidNs));
            if (id != null && id.StartsWith("@+id/"))
                view.Id = (int)(FindResource("Id", f => f.Name == id.Substring(5), new[] { resources })?.Field.GetValue(null) ?? 0);
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(child, resources));
            return view;
        }

        static (Assembly Assembly, FieldInfo Field)? FindResource(string kind, Func<FieldInfo, bool> match, IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies.Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var field = types.Where(t => t.Name == "Resource" && t.Namespace != "Android").Select(t => t.GetNestedType(kind))
                    .Where(t => t != null).SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(match);
                if (field != null)
                    return (assembly, field);
            }
            return null;
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public sealed class PointerCoords : Java.Lang.Object
        {
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }
}
