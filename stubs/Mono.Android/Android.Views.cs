// Stand-in for Mono.Android's Android.Views: only the members the parts call.
namespace Android.Views
{
    public class View : Java.Lang.Object
    {
    }

    public abstract class ViewGroup : View
    {
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        public sealed class PointerCoords : Java.Lang.Object
        {
        }
    }
}
