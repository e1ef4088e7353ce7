/*
 * Renders PelravelButton on an AppCompatButton. The native control style is chosen from HasBorder
 * when the control is created, and Enabled and the tint of the button's compound images are kept
 * in step with the element. OnElementChanged applies both once for a new element.
 * OnElementPropertyChanged reapplies the tint when the image color, image source or content layout
 * changes, so a changed image is tinted again. Tinting takes one of two paths by API level: below
 * 23 each drawable is wrapped and tinted on its own, and from 23 the TextView's compound drawable
 * tint properties are used.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Graphics.Drawable;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Button = Xamarin.Forms.Button;
using ButtonRenderer = Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelButton), typeof(Pelravel.CustomForms.Droid.PelravelButtonRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelButtonRenderer : ButtonRenderer
    {
        public PelravelButtonRenderer(Context context) : base(context)
        {
        }

        protected PelravelButton Element => (PelravelButton) base.Element;

        protected override void OnElementChanged(
            ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            _ = e.OldElement;

            if (e.NewElement != null)
            {
                Control.Focusable = false;
                UpdateEnabled();
                UpdateImageColor();
            }
        }

        /// <summary>
        /// HasBorder is read only here; no property handler below reacts to it later, so changing
        /// it does not swap the control.
        /// </summary>
        protected override AppCompatButton CreateNativeControl()
        {
            return Element.HasBorder
                ? base.CreateNativeControl()
                : new AppCompatButton(
                    Context,
                    null,
                    16843563);
        }

        protected override void OnElementPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                UpdateEnabled();
            }

            if (e.PropertyName == PelravelButton.ImageColorProperty.PropertyName ||
                e.PropertyName == Button.ImageSourceProperty.PropertyName ||
                e.PropertyName == Button.ContentLayoutProperty.PropertyName)
            {
                UpdateImageColor();
            }
        }

        void UpdateEnabled()
        {
            Enabled = Element.IsEnabled;
        }

        void UpdateImageColor()
        {
            // This can be reached while no native control exists; there is nothing to tint then.
            if (Control == null)
            {
                return;
            }

            if (ViewExtensions.APILevel < 23)
            {
                UpdateImageColorPreMarshmallow();
            }
            else
            {
                UpdateImageColorPostMarshmallow();
            }
        }

        void UpdateImageColorPreMarshmallow()
        {
            // A Default color removes any tint, so the drawables show their own colors again.
            if (Element.ImageColor == Color.Default)
            {
                // GetCompoundDrawables returns four slots (left, top, right, bottom), any of which
                // may be null. The same four are set back so the cleared tint takes effect.
                var drawables = Control.GetCompoundDrawables().ToList();
                foreach (var drawable in drawables.Where(x => x != null))
                {
                    DrawableCompat.SetTintList(drawable, null);
                    DrawableCompat.SetTintMode(drawable, null);
                }

                Control.SetCompoundDrawablesWithIntrinsicBounds(
                    drawables[0],
                    drawables[1],
                    drawables[2],
                    drawables[3]);
            }
            else
            {
                // Each drawable is wrapped and mutated so the tint applies to this copy and not to
                // other views sharing the same drawable state.
                var drawables = Control.GetCompoundDrawables().Select(x =>
                        x != null
                            ? DrawableCompat.Wrap(x).Mutate()
                            : null)
                    .ToList();

                foreach (var drawable in drawables.Where(x => x != null))
                {
                    DrawableCompat.SetTintList(drawable,
                        ColorStateList.ValueOf(Element.ImageColor.ToAndroid()));
                    // SrcIn keeps each image's shape and replaces its colors with ImageColor.
                    DrawableCompat.SetTintMode(drawable, PorterDuff.Mode.SrcIn);
                }

                // Slots keep their positions because the nulls were kept in the list; only
                // non-null entries were tinted.
                Control.SetCompoundDrawablesWithIntrinsicBounds(
                    drawables[0],
                    drawables[1],
                    drawables[2],
                    drawables[3]);
            }
        }

        void UpdateImageColorPostMarshmallow()
        {
            if (Element.ImageColor == Color.Default)
            {
                // Clearing both properties lets the images show their own colors.
                Control.CompoundDrawableTintMode = null;
                Control.CompoundDrawableTintList = null;
            }
            else
            {
                // From API 23 the tint is set once on the TextView and covers every compound
                // drawable, so no wrapping is needed.
                Control.CompoundDrawableTintMode = PorterDuff.Mode.SrcIn;
                Control.CompoundDrawableTintList =
                    ColorStateList.ValueOf(Element.ImageColor.ToAndroid());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ = Element;
                _ = Control;
            }

            base.Dispose(disposing);
        }
    }
}
