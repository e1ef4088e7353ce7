using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using Android.Content.Res;
using Xamarin.Forms.Platform.Android.AppCompat;
using AndroidX.Core.Graphics.Drawable;
using Android.OS;

[assembly: ExportRenderer(typeof(Pelravel.CustomForms.PelravelSwitch), typeof(Pelravel.CustomForms.Droid.PelravelSwitchRenderer))]
namespace Pelravel.CustomForms.Droid
{
    /// <summary>
    /// Switch renderer that colours thumb and track from four colours, covering on and off in the
    /// enabled and disabled states.
    /// </summary>
    public class PelravelSwitchRenderer : Xamarin.Forms.Platform.Android.AppCompat.SwitchRenderer
    {
        protected PelravelSwitch Element => base.Element as PelravelSwitch;

        public PelravelSwitchRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;

            SetSwitchColor();
            // To set the Enabled Disabled color below
            OnElementPropertyChanged(this, new PropertyChangedEventArgs(VisualElement.IsEnabledProperty.PropertyName));
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Stops the switch from animating the color. This is done to change the tint of the switch before it reach its final position(position based on its on or off state)
            //If the switch's on and off tint colors are different, you will see a color animation happening when you set value on load otherwise.
            if (e.PropertyName == Switch.OnColorProperty.PropertyName)
                return;

            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                Enabled = Element.IsEnabled;
            }

            if (e.PropertyName == PelravelSwitch.OnEnabledColorProperty.PropertyName ||
                e.PropertyName == PelravelSwitch.OnDisabledColorProperty.PropertyName ||
                e.PropertyName == PelravelSwitch.OffEnabledColorProperty.PropertyName ||
                e.PropertyName == PelravelSwitch.OffDisabledColorProperty.PropertyName)
            {
                // Any of the four state colours changing re-applies the whole state list.
                SetSwitchColor();
            }
        }

        #region automatically handle colors based on OEMs

        private void SetSwitchColor()
        {
            // Below API 16 no colouring is applied.
            if ((int)Build.VERSION.SdkInt < 16)
                SetSwitchColorPreJellyBean();
            else
                SetSwitchColorPostJellyBean();
        }

        private void SetSwitchColorPreJellyBean()
        {
            return;
        }

        private void SetSwitchColorPostJellyBean()
        {
            SetTrackColorPostJellyBean();
            SetThumbColorPostJellyBean();
        }

        private void SetThumbColorPostJellyBean()
        {
            if (!Element.ShouldColorThumb || Control?.ThumbDrawable == null)
                return;

            UpdateDrawable(Control.ThumbDrawable);
        }

        private void SetTrackColorPostJellyBean()
        {
            if (!Element.ShouldColorTrack || Control?.TrackDrawable == null)
                return;

            UpdateDrawable(Control.TrackDrawable);
        }

        /// <summary>
        /// Tints through a wrapped copy of the drawable using the track or thumb colour list; the wrapped
        /// drawable is assigned back to the control here.
        /// </summary>
        private void UpdateDrawable(Drawable drawable, PorterDuff.Mode mode = null)
        {
            var isTrack = drawable.Equals(Control.TrackDrawable);
            using (var stateList = new ColorStateList(GetStateList(), isTrack ? GetTrackColorList() : GetThumbColorList()))
            {
                using(var newDrawable = GetColorerableDrawable(drawable, stateList, mode ?? PorterDuff.Mode.SrcIn))
                {
                    if (isTrack)
                        Control.TrackDrawable = newDrawable;
                    else
                        Control.ThumbDrawable = newDrawable;
                }
            }
        }

        private Drawable GetColorerableDrawable(Drawable drawable, ColorStateList stateList, PorterDuff.Mode mode)
        {
            Drawable wrappedDrawable = DrawableCompat.Wrap(drawable);
            DrawableCompat.SetTintList(wrappedDrawable, stateList);
            DrawableCompat.SetTintMode(wrappedDrawable, mode);
            return wrappedDrawable;
        }

        /// <summary>
        /// Order matters: Android picks the first matching state set, and each row lines up by
        /// position with the colour arrays below. The empty last row matches any state and must
        /// stay last.
        /// </summary>
        private int[][] GetStateList()
        {
            return new int[][]
            {
                    // checked thumb color
                    new int[] { Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateChecked },
                    // unchecked thumb color
                    new int[] { Android.Resource.Attribute.StateEnabled, -Android.Resource.Attribute.StateChecked },

                    //disabled checked thumb color
                    new int[] { -Android.Resource.Attribute.StateEnabled, Android.Resource.Attribute.StateChecked },
                    //disabled unchecked thumb color
                    new int[] { -Android.Resource.Attribute.StateEnabled, -Android.Resource.Attribute.StateChecked },
                    //default disabled color
                    new int[] { }
            };
        }

        /// <summary>
        /// Five colours, one per state row in GetStateList, in the same order.
        /// </summary>
        private int[] GetThumbColorList()
        {
            //As per this bug (https://bugzilla.xamarin.com/54/54024/) "int normalColor" variable might be unused in desugared code and the compiler will optimize it away, so no ClassCastException occurs.
            return new int[]
            {
                Element.OnEnabledColor.ToAndroid(),
                Element.OffEnabledColor.ToAndroid(),
                Element.OnDisabledColor.ToAndroid(),
                Element.OffDisabledColor.ToAndroid(),
                Xamarin.Forms.Color.Gray.ToAndroid()
            };
        }

        private int[] GetTrackColorList()
        {
            //As per this bug (https://bugzilla.xamarin.com/54/54024/) "int normalColor" variable might be unused in desugared code and the compiler will optimize it away, so no ClassCastException occurs.
            var onEnabledColor = Element.OnEnabledColor.ToAndroid();
            // 179 of 255 is about 70% opacity.
            onEnabledColor.A = 179; // set alpha of color to 70% after conversion to Android.Color (b/c value from ToAndroid() is 255)

            var offEnabledColor = Element.OffEnabledColor.ToAndroid();
            offEnabledColor.A = 179; // set alpha of color to 70% after conversion to Android.Color (b/c value from ToAndroid() is 255)

            var onDisabledColor = Element.OnDisabledColor.ToAndroid();
            onDisabledColor.A = 179; // set alpha of color to 70% after conversion to Android.Color (b/c value from ToAndroid() is 255)

            var offDisabledColor = Element.OffDisabledColor.ToAndroid();
            offDisabledColor.A = 179; // set alpha of color to 70% after conversion to Android.Color (b/c value from ToAndroid() is 255)

            var normalColor = Xamarin.Forms.Color.Gray.ToAndroid();
            // 230 of 255 is about 90% opacity.
            normalColor.A = 230; //set alpha of color to 90% after conversion to Android.Color (b/c value from ToAndroid() is 255)

            return new int[]
            {
                onEnabledColor,
                offEnabledColor,
                onDisabledColor,
                offDisabledColor,
                normalColor
            };
        }
        #endregion
    }
}
