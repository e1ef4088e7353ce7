/*
 * Shows a Forms button without the native Android button background and keeps it out of keyboard
 * focus. It also mirrors IsEnabled changes onto the renderer.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Pelravel.CustomForms;
using Pelravel.CustomForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(PelravelImageButton), typeof(PelravelImageButtonRenderer))]

namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Button renderer that removes the default Android button background.
    /// </summary>
    public class PelravelImageButtonRenderer : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        public PelravelImageButtonRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // Nothing is configured when the element is being detached.
            if (e.NewElement == null)
                return;

            // With Focusable turned off, the native button cannot take keyboard focus.
            Control.Focusable = false;
            SetBackground();
        }

        void SetBackground()
        {
            // Setting the background to null removes the default button drawable completely, so
            // only the button's content is drawn.
            Control.SetBackground(null);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Xamarin.Forms.VisualElement.IsEnabledProperty.PropertyName)
                Enabled = Element.IsEnabled;
        }
    }
}
