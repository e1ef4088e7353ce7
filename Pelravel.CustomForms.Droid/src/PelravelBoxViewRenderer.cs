/*
 * Renders PelravelBoxView on Android by replacing the native view's background with a
 * GradientDrawable built from the element's background color, border color, border thickness and
 * corner radius. UpdateBackground runs when a new element is attached and again whenever any of
 * those four properties changes. Each time it builds a new drawable rather than editing the old
 * one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelBoxView), typeof(Pelravel.CustomForms.Droid.PelravelBoxViewRenderer))]
namespace Pelravel.CustomForms.Droid
{
    public class PelravelBoxViewRenderer : BoxRenderer
    {
        public PelravelBoxViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Narrows the base Element to PelravelBoxView. The cast throws if the renderer is given
        /// another BoxView type.
        /// </summary>
        protected PelravelBoxView Element => (PelravelBoxView) base.Element;

        protected override void OnElementChanged(
            ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            _ = e.OldElement;

            if (e.NewElement != null)
            {
                UpdateBackground();
            }
        }

        protected override void OnElementPropertyChanged(
            object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                // An IsEnabled change only copies the flag; it does not rebuild the background.
                Enabled = Element.IsEnabled;
            }

            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
            {
                UpdateBackground();
            }

            if (e.PropertyName == PelravelBoxView.BorderColorProperty.PropertyName ||
                e.PropertyName == PelravelBoxView.BorderThicknessProperty.PropertyName)
            {
                UpdateBackground();
            }

            if (e.PropertyName == PelravelBoxView.CornerRadiusProperty.PropertyName)
            {
                UpdateBackground();
            }
        }

        void UpdateBackground()
        {
            // The corner radius is in density-independent units and is converted to pixels; for
            // example, 8 at density 2.75 gives 22.
            var pixels = ToPixels(Element.CornerRadius);

            using (var gradientDrawable = new GradientDrawable())
            {
                // A Default background color falls back to transparent, so the view gets no fill
                // rather than a platform default.
                gradientDrawable.SetColor(Element.BackgroundColor.ToAndroid(Color.Transparent).ToArgb());
                // Border thickness is passed without conversion, so unlike the corner radius it is
                // in raw pixels.
                gradientDrawable.SetStroke(
                    Element.BorderThickness,
                    Element.BorderColor.ToAndroid(Color.Transparent));
                gradientDrawable.SetCornerRadius(pixels);

                this.SetBackground(gradientDrawable);
            }
        }

        float ToPixels(double input)
        {
            using (var displayMetrics = Context.Resources.DisplayMetrics)
            {
                // Rounds to whole pixels; 2.5 units at density 1.5 gives 3.75, which rounds to 4.
                return (float) Math.Round(input * displayMetrics.Density);
            }
        }
    }
}
