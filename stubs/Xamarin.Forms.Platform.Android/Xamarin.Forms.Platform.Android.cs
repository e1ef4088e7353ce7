// Stand-in for Xamarin.Forms.Platform.Android: the renderer bases the parts derive from, each holding its
// Forms element and its native view (the views of the Mono.Android stand-in), and the helpers the parts
// call. Setting an element reports the change and then each property change; nothing is drawn.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class FormsViewGroup : ViewGroup
    {
        public FormsViewGroup(Context context) : base(context)
        {
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public ViewGroup ViewGroup => this;

        /// <summary>Shows the element: OnElementChanged runs, and later property changes reach
        /// OnElementPropertyChanged.</summary>
        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
                Element.PropertyChanged += OnPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected virtual TNativeView CreateNativeControl() => default;

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            if (control != null)
                AddView(control);
        }

        /// <summary>The platform renderers make their native view with the first element.</summary>
        internal void CreateControlIfNeeded(ElementChangedEventArgs<TView> e)
        {
            if (Control == null && e.NewElement != null)
                SetNativeControl(CreateNativeControl());
        }
    }

    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(Context context) : base(context)
        {
        }
    }

    public class FormsEditTextBase : EditText
    {
        public FormsEditTextBase(Context context) : base(context)
        {
        }
    }

    public class FormsEditText : FormsEditTextBase
    {
        public FormsEditText(Context context) : base(context)
        {
        }
    }

    public abstract class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl> where TControl : AView
    {
        protected EntryRendererBase(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class EntryRenderer : EntryRendererBase<FormsEditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public abstract class EditorRendererBase<TControl> : ViewRenderer<Editor, TControl> where TControl : AView
    {
        protected EditorRendererBase(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class EditorRenderer : EditorRendererBase<FormsEditText>
    {
        public EditorRenderer(Context context) : base(context)
        {
        }

        protected override FormsEditText CreateNativeControl() => new FormsEditText(Context);
    }

    public class ImageRenderer : ViewRenderer<Image, ImageView>
    {
        public ImageRenderer(Context context) : base(context)
        {
        }

        protected override ImageView CreateNativeControl() => new ImageView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.ListView CreateNativeControl() => new global::Android.Widget.ListView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        public ProgressBarRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.ProgressBar CreateNativeControl() => new global::Android.Widget.ProgressBar(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected internal IWebViewController ElementController => Element;

        protected override global::Android.Webkit.WebView CreateNativeControl() => new global::Android.Webkit.WebView(Context);

        /// <summary>No page is loaded, so a script the element runs gives an empty result.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
            if (e.NewElement != null)
                ((IWebViewController)e.NewElement).EvaluateJavaScriptRequested += script => System.Threading.Tasks.Task.FromResult(string.Empty);
        }
    }

    public class CellRenderer
    {
        public AView GetCell(Cell item, AView convertView, ViewGroup parent, Context context) => GetCellCore(item, convertView, parent, context);

        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context) => new LinearLayout(context);
    }

    /// <summary>A row with the cell's text and detail.</summary>
    public class TextCellRenderer : CellRenderer
    {
        /// <summary>
        /// This stub builds a new row on each call and ignores convertView, unlike Xamarin.Forms,
        /// which reuses a row it is given.
        /// </summary>
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            var row = (LinearLayout)base.GetCellCore(item, convertView, parent, context);
            if (item is TextCell cell)
            {
                row.AddView(new TextView(context) { Text = cell.Text });
                row.AddView(new TextView(context) { Text = cell.Detail });
            }
            return row;
        }
    }

    /// <summary>A row with the cell's image before its text and detail.</summary>
    public class ImageCellRenderer : TextCellRenderer
    {
        protected override AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            var row = new LinearLayout(context);
            // The image view stays empty in this stub; Xamarin.Forms loads the cell's image source
            // into it.
            row.AddView(new ImageView(context));
            var texts = (ViewGroup)base.GetCellCore(item, convertView, parent, context);
            while (texts.ChildCount > 0)
            {
                var text = texts.GetChildAt(0);
                texts.RemoveView(text);
                row.AddView(text);
            }
            return row;
        }
    }

    /// <summary>The flyout page's drawer: the detail's container, then the flyout's.</summary>
    public class FlyoutPageRenderer : AndroidX.DrawerLayout.Widget.DrawerLayout
    {
        public FlyoutPageRenderer(Context context) : base(context)
        {
        }

        public VisualElement Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            // These containers stay empty in this stub, unlike Xamarin.Forms, which places the
            // detail and flyout pages' views in them.
            if (ChildCount == 0)
            {
                AddView(new FrameLayout(Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) });
                AddView(new FrameLayout(Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent) });
            }
            OnElementChanged(oldElement, element);
        }

        protected virtual void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
        }
    }

    /// <summary>The activity that hosts the Forms application; the layouts of its toolbar and tabs are the
    /// app's to name.</summary>
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        /// <summary>
        /// Empty in this stub, unlike Xamarin.Forms, whose OnCreate overrides the activity's own
        /// and sets up the activity.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>Makes the application the current one and shows its main page.</summary>
        protected void LoadApplication(Application application)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));
            Application.SetCurrentApplication(application);
            FormsWindow.Show(this, application);
        }

        /// <summary>The activity comes on screen: the application starts.</summary>
        protected virtual void OnStart()
        {
            FormsWindow.Application?.SendStart();
        }

        /// <summary>Android's back button: the app's pages handle it, else the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            if (!FormsWindow.SendBackButtonPressed())
                Finish();
        }
    }

    public static class ColorExtensions
    {
        /// <summary>Default (negative components) gives the platform's default: black.</summary>
        public static AColor ToAndroid(this Color self) => ToAndroid(self, Color.Black);

        public static AColor ToAndroid(this Color self, Color defaultColor)
        {
            var color = self.IsDefault ? defaultColor : self;
            return new AColor((byte)(255 * color.R), (byte)(255 * color.G), (byte)(255 * color.B), (byte)(255 * color.A));
        }
    }

    public static class ViewExtensions
    {
        public static void SetBackground(this AView view, Drawable drawable)
        {
            view.SetBackground(drawable);
        }
    }

    public static class ResourceManager
    {
        /// <summary>The app's drawable of that file name (extension dropped); null when there is none.</summary>
        public static Drawable GetDrawable(Context context, string name)
        {
            var id = context.Resources.GetIdentifier(System.IO.Path.GetFileNameWithoutExtension(name ?? string.Empty), "drawable", null);
            // Here the drawable holds only the resource id and draws nothing, unlike
            // Xamarin.Forms, which returns the loaded image.
            return id == 0 ? null : new BitmapDrawable(id);
        }

        /// <summary>A drawable of one of the app's images.</summary>
        public sealed class BitmapDrawable : Drawable
        {
            internal BitmapDrawable(int resourceId)
            {
                ResourceId = resourceId;
            }

            public int ResourceId { get; }
        }
    }
}
