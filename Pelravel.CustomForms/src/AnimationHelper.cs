/*
 * Brief press feedback for a view: each helper shrinks it to 95% over 50 ms, then restores full
 * size over another 50 ms, awaiting the steps in order so the task completes after about 100 ms.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Pelravel.CustomForms
{
    public static class AnimationHelper
    {
        public static async Task TappedAnimationAsync(View view)
        {
            await view.ScaleTo(.95, 50, Easing.CubicOut);
            await view.ScaleTo(1, 50, Easing.CubicIn);
        }

        public static async Task TapAndHoldAnimationAsync(View view)
        {
            // The color is set before scaling and is never restored here; it has the same RGB
            // value as PelravelColor.OrangeHex without the alpha byte.
            view.BackgroundColor = Color.FromHex("F89406");
            await view.ScaleTo(.95, 50, Easing.SpringOut);
            await view.ScaleTo(1, 50, Easing.SpringIn);
        }

        public static async Task ClickedAnimationAsync(View view)
        {
            await view.ScaleTo(.95, 50, Easing.CubicOut);
            await view.ScaleTo(1, 50, Easing.CubicIn);
        }
    }
}
