/*
 * Fades a visual element to fully visible or fully transparent from its current opacity, using
 * named animations so that starting one fade aborts the opposite one.
 */
using Xamarin.Forms;

namespace Forms.Extensions
{
    public static class VisualElementExtensions
    {
        private const string FadeInHandle = "FadeIn";
        private const string FadeOutHandle = "FadeOut";

        public static void FadeIn(this VisualElement source)
        {
            // Repeated calls during a fade-in are ignored, so the running animation keeps its
            // timing.
            if (source.AnimationIsRunning(FadeInHandle))
                return;

            if (source.AnimationIsRunning(FadeOutHandle))
                source.AbortAnimation(FadeOutHandle);

            // Uses a 16 ms frame rate and a fixed 250 ms length, so a fade from 0.4 to 1 still
            // takes the full 250 ms.
            source.Animate(FadeInHandle,
                d => source.Opacity = d,
                source.Opacity,
                1,
                16,
                250
            );
        }

        public static void FadeOut(this VisualElement source)
        {
            if (source.AnimationIsRunning(FadeOutHandle))
                return;

            if (source.AnimationIsRunning(FadeInHandle))
                source.AbortAnimation(FadeInHandle);

            source.Animate(FadeOutHandle,
                d => source.Opacity = d,
                source.Opacity,
                0,
                16,
                250
            );
        }
    }
}
