// Stand-in for AndroidX.AppCompat.Widget: the AppCompat widgets over the framework ones.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace AndroidX.AppCompat.Widget
{
    /// <summary>
    /// AppCompat widgets keep only the values set on them; AppCompatButton stores defStyleAttr and
    /// ignores attrs.
    /// </summary>
    public class AppCompatButton : Android.Widget.Button
    {
        public AppCompatButton(Context context) : base(context)
        {
        }

        /// <summary>defStyleAttr names the style the button is drawn in (16843563: borderless).</summary>
        public AppCompatButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
            DefStyleAttr = defStyleAttr;
        }

        public int DefStyleAttr { get; }
    }

    public class AppCompatCheckBox : Android.Widget.CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context)
        {
        }

        public ColorStateList SupportButtonTintList { get; set; }

        public PorterDuff.Mode SupportButtonTintMode { get; set; }
    }

    public class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }

        public Drawable ThumbDrawable { get; set; }

        public Drawable TrackDrawable { get; set; }
    }
}
