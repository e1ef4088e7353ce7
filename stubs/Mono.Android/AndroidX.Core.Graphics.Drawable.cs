// Stand-in for AndroidX.Core.Graphics.Drawable: tints are kept on the drawable.
using Android.Content.Res;
using Android.Graphics;

namespace AndroidX.Core.Graphics.Drawable
{
    public class DrawableCompat : Java.Lang.Object
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;

        public static void SetTintList(Android.Graphics.Drawables.Drawable drawable, ColorStateList tint)
        {
            drawable.TintList = tint;
        }

        public static void SetTintMode(Android.Graphics.Drawables.Drawable drawable, PorterDuff.Mode tintMode)
        {
            drawable.TintMode = tintMode;
        }
    }
}
