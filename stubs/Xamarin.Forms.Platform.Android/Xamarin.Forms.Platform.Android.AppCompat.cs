// Stand-in for Xamarin.Forms.Platform.Android.AppCompat: the AppCompat renderer bases the parts derive from.
using Android.Content;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.Tabs;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public abstract class ViewRenderer<TView, TControl> : Xamarin.Forms.Platform.Android.ViewRenderer<TView, TControl> where TView : View where TControl : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, AppCompatButton>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override AppCompatButton CreateNativeControl() => new AppCompatButton(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public abstract class PickerRendererBase<TControl> : ViewRenderer<Picker, TControl> where TControl : EditText
    {
        protected PickerRendererBase(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class PickerRenderer : PickerRendererBase<EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Tapping this field opens no list in this stub, unlike Xamarin.Forms, where the picker's
        /// EditText opens a dialog of the items.
        /// </summary>
        protected override EditText CreateNativeControl() => new EditText(Context) { Focusable = false };
    }

    public class SwitchRenderer : ViewRenderer<Switch, SwitchCompat>
    {
        public SwitchRenderer(Context context) : base(context)
        {
        }

        protected override SwitchCompat CreateNativeControl() => new SwitchCompat(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            CreateControlIfNeeded(e);
        }
    }

    public class FrameRenderer : Xamarin.Forms.Platform.Android.FastRenderers.FrameRenderer
    {
        public FrameRenderer(Context context) : base(context)
        {
        }
    }

    public class MasterDetailPageRenderer : FlyoutPageRenderer
    {
        public MasterDetailPageRenderer(Context context) : base(context)
        {
        }
    }

    /// <summary>Holds the tab strip, one tab a page.</summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && ChildCount == 0)
            {
                // This stub shows only a tab strip titled by the pages, unlike Xamarin.Forms,
                // which also shows the selected page's content.
                var tabs = new TabLayout(Context);
                foreach (var page in e.NewElement.Children)
                    tabs.NewTab().Text = page.Title;
                AddView(tabs);
            }
        }
    }
}
