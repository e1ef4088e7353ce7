/*
 * Draws a rounded stroke outline in the frame's border color on top of the normal frame drawing.
 * Draw lets the base class paint first, then DrawOutline converts CornerRadius from
 * device-independent units to pixels and strokes a rounded rectangle the size of the canvas.
 * Between OnElementChanged and Dispose the renderer also listens to the element's PropertyChanged
 * event, and sends BorderColor, BackgroundColor and CornerRadius changes to UpdateBackground.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using Pelravel.CustomForms.Droid;
using Pelravel.CustomForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Xamarin.Forms.Color;
using Math = System.Math;
using Paint = Android.Graphics.Paint;
using Path = Android.Graphics.Path;
using Point = Xamarin.Forms.Point;
using Size = Xamarin.Forms.Size;

[assembly: ExportRenderer(typeof(PelravelFrame), typeof(PelravelFrameRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Custom frame renderer which draws a rounded outline in the frame's border color.
    /// </summary>
    public class PelravelFrameRenderer : Xamarin.Forms.Platform.Android.AppCompat.FrameRenderer
    {
        /// <summary>
        /// Outline thickness of frame element.
        /// </summary>
        private float _outlineThickness = 1f;
        /// <summary>
        /// Initializes a new instance of the <see cref="PelravelFrameRenderer"/> class.
        /// </summary>
        /// <param name="context">Context for creation of renderer.</param>
        public PelravelFrameRenderer(Context context) : base(context)
        {
        }

        /// <inheritdoc/>
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);

            // The old element's handler is removed before the new element is subscribed, so a
            // reused renderer handles each change once.
            if (e.OldElement != null)
            {
                // Unsubscribe
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            if (e.NewElement != null)
            {
                // Subscribe
                e.NewElement.PropertyChanged += OnElementPropertyChanged;
                UpdateBackground();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
            {
                // Unsubscribe
                Element.PropertyChanged -= OnElementPropertyChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Event handler for property changes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">PropertyChangedEventArgs with event information.</param>
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared as literal strings, so they must match the bindable
            // property names exactly.
            if (e.PropertyName == "BorderColor" || e.PropertyName == "BackgroundColor" || e.PropertyName == "CornerRadius")
            {
                UpdateBackground();
            }
        }

        private void UpdateBackground()
        {
        }

        /// <summary>
        /// Scales by the display density and rounds to the nearest pixel. For example, 8 units at
        /// density 2.75 gives 22 pixels.
        /// </summary>
        private float ToPixels(double input)
        {
            using (var metrics = Context.Resources.DisplayMetrics)
            {
                return (float)Math.Round(input * metrics.Density);
            }
        }

        public override void Draw(Canvas canvas)
        {
            // The base class draws the frame first, so the outline is painted over its content and
            // background.
            base.Draw(canvas);
            DrawOutline(canvas);
        }

        private void DrawOutline(Canvas canvas)
        {
            // A negative CornerRadius becomes 0, which gives square corners.
            var cornerRadius = Element.CornerRadius < 0 ?
                ToPixels(0) : ToPixels(Element.CornerRadius);
            var paint = new Paint
            {
                AntiAlias = true
            };
            using (paint)
            using (var path = new Path())
            using (var direction = Path.Direction.Cw)
            using (var style = Paint.Style.Stroke)
                using (var rect = new RectF(0, 0, canvas.Width, canvas.Height))
                {
                    // The rounded rectangle spans the whole canvas, from its origin to its full
                    // width and height.
                    path.AddRoundRect(rect, cornerRadius, cornerRadius, direction);
                    paint.StrokeWidth = _outlineThickness;
                    paint.SetStyle(style);
                    // When BorderColor is the Forms default color, the conversion falls back to
                    // transparent, so no outline shows.
                    paint.Color = Element.BorderColor.ToAndroid(Color.Transparent);
                    canvas.DrawPath(path, paint);
                }
        }
    }
}
