/*
 * Adds a custom tint colour to the standard progress bar and keeps the native view's enabled state
 * in step with the element. Tinting is reapplied when the element changes and whenever TintColor
 * changes. The tinting method depends on the API level: below 21 it puts a colour filter on the
 * progress layer, and from 21 on it uses the native tint lists. The default colour removes any
 * tint instead of applying one.
 */
using System;
using System.ComponentModel;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using Android.Content.Res;
using Android.Runtime;
using Java.Lang;
using Android.Graphics.Drawables;

[assembly: ExportRenderer(typeof(PelravelProgressBar), typeof(Pelravel.CustomForms.Droid.PelravelProgressBarRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelProgressBarRenderer : ProgressBarRenderer
    {
        public PelravelProgressBarRenderer(Context context) : base(context)
        {
        }

        protected PelravelProgressBar Element => (PelravelProgressBar)base.Element;

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);

            UpdateTintColor();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ProgressBar.ProgressProperty.PropertyName && ViewExtensions.APILevel >= 24 /*Nougat*/)
            {
                UpdateProgress();
            }

            // The enabled and tint checks run after the base handler.
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                // Mirrors the element's IsEnabled onto the native view.
                Enabled = Element.IsEnabled;
            }

            if (e.PropertyName == PelravelProgressBar.TintColorProperty.PropertyName)
                UpdateTintColor();
        }

        private void UpdateProgress()
        {
        }

        private void UpdateTintColor()
        {
            // For example, API 19 takes the colour-filter path, while API 21 and above use tint
            // lists.
            if(ViewExtensions.APILevel < 21 /* Lollipop */)
                UpdateTintColorPreLollipop();
            else
                UpdateTintColorPostLollipop();
        }

        private void UpdateTintColorPreLollipop()
        {
            if (Element.TintColor == Xamarin.Forms.Color.Default)
            {
                // Get the drawable causing the blue color on Android < 5.0
                var layerDrawable = (LayerDrawable)Control.ProgressDrawable;
                // The progress layer alone is recoloured, so the background and secondary layers
                // keep their theme colours.
                var target = layerDrawable.FindDrawableByLayerId(Android.Resource.Id.Progress);
                target.ClearColorFilter();
            }
            else
            {
                // Get the drawable causing the blue color on Android < 5.0
                var layerDrawable = (LayerDrawable)Control.ProgressDrawable;
                var target = layerDrawable.FindDrawableByLayerId(Android.Resource.Id.Progress);
                // SrcIn keeps the layer's shape and alpha but replaces its colour with the tint.
                target.SetColorFilter(Element.TintColor.ToAndroid(), PorterDuff.Mode.SrcIn);
            }
        }

        private void UpdateTintColorPostLollipop()
        {
            if (Element.TintColor == Xamarin.Forms.Color.Default)
            {
                // Null tint lists and modes remove the custom tint, so the drawable's own theme
                // colours show again.
                Control.IndeterminateTintList = null;
                Control.IndeterminateTintMode = null;
                Control.ProgressTintList = null;
                Control.ProgressTintMode = null;
            }
            else
            {
                // A single-colour list, so every state of both the indeterminate and determinate
                // drawables uses the same tint.
                var tintList = ColorStateList.ValueOf(Element.TintColor.ToAndroid());

                Control.IndeterminateTintList = tintList;
                Control.ProgressTintList = tintList;

                Control.IndeterminateTintMode = PorterDuff.Mode.SrcIn;
                Control.ProgressTintMode = PorterDuff.Mode.SrcIn;

                tintList.Dispose();
            }
        }
    }
}
