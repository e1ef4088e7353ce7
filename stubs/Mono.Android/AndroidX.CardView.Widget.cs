// Stand-in for AndroidX.CardView.Widget: a frame that holds its children.
using Android.Content;

namespace AndroidX.CardView.Widget
{
    public class CardView : Android.Widget.FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }
    }
}
