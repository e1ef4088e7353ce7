// Stand-in for Xamarin.Forms.Platform.Android.FastRenderers: the frame renderer the parts derive from.
using System;
using Android.Content;
using AndroidX.CardView.Widget;

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    public class FrameRenderer : CardView
    {
        public FrameRenderer(Context context) : base(context)
        {
        }

        protected Frame Element { get; private set; }

        /// <summary>
        /// Unlike Xamarin.Forms, this ignores property changes and the frame's styling.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (Frame)element;
            OnElementChanged(new ElementChangedEventArgs<Frame>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
        }
    }
}
