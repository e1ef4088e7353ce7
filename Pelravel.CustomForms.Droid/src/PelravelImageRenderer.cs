/*
 * Applies a PelravelImage's TintColor to the native image view as a color filter. The filter is
 * set when an element is attached and whenever TintColor changes. A transparent tint clears the
 * filter, and the filter is also cleared when the renderer is disposed. IsEnabled changes are
 * mirrored onto the renderer.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PelravelImage), typeof(PelravelImageRenderer))]

namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Renders a PelravelImage with an optional tint color applied as a color filter.
    /// </summary>
    public class PelravelImageRenderer : ImageRenderer
    {
        public PelravelImageRenderer(Context context) : base(context) { }

        /// <summary>
        /// A direct cast, so an element of another Image type throws when this property is read.
        /// </summary>
        protected new PelravelImage Element => (PelravelImage)base.Element;

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;

            SetTint();
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the tint from the native view before the base class disposes it.
            if (disposing && Control != null)
                Control.ClearColorFilter();

            base.Dispose(disposing);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
                Enabled = Element.IsEnabled;

            if (e.PropertyName == PelravelImage.TintColorProperty.PropertyName)
                SetTint();
        }

        void SetTint()
        {
            // SetTint can run before the native control exists, so it returns early then.
            if (Control == null)
                return;

            // Transparent means no tint. Clearing the filter avoids painting the whole image
            // transparent.
            if (Element.TintColor == Xamarin.Forms.Color.Transparent)
            {
                Control.ClearColorFilter();
                return;
            }
            // SrcIn keeps the image's alpha as its shape and fills it with the tint color, so
            // opaque pixels take the tint and transparent pixels stay clear.
            Control.SetColorFilter(Element.TintColor.ToAndroid(), PorterDuff.Mode.SrcIn);
        }
    }
}
