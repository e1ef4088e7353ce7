/*
 * Tags every child view added after the first one with "container". When an element is attached,
 * the renderer looks up that tagged view and sets its layout width to the master page's
 * WidthRequest. The order of AddView calls decides which views are tagged.
 */
using Android.Content;
using Android.Views;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(PelravelMasterDetailPage), typeof(PelravelMasterDetailPageRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelMasterDetailPageRenderer : MasterDetailPageRenderer
    {
        /// <summary>
        /// Set by the first AddView call, so that child is added without a tag.
        /// </summary>
        bool _firstDone = false;
        /// <summary>
        /// Held as a Java string because FindViewWithTag matches the tag object set on the child.
        /// </summary>
        readonly Java.Lang.String _tag = new Java.Lang.String("container");

        public PelravelMasterDetailPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(VisualElement oldElement, VisualElement newElement)
        {
            base.OnElementChanged(oldElement, newElement);
            if (newElement != null)
            {
                var page = (MasterDetailPage)newElement;
                // WidthRequest is truncated to an int and used directly as the layout width.
                FindViewWithTag(_tag).LayoutParameters.Width = (int)page.Master.WidthRequest;
            }
        }

        public override void AddView(Android.Views.View child)
        {
            // Every child after the first gets the shared tag. If more than one is added,
            // FindViewWithTag returns the first match.
            if (_firstDone)
            {
                child.Tag = _tag;
                base.AddView(child);
            }
            else
            {
                _firstDone = true;
                base.AddView(child);
            }
        }
    }
}
