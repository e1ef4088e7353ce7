// Stand-in for Mono.Android's Android.Widget: only the members the parts call.
namespace Android.Widget
{
    public class FrameLayout : Android.Views.ViewGroup
    {
    }
}
