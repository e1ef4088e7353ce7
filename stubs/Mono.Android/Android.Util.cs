// Stand-in for Mono.Android's Android.Util: only the members the parts call.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>The stand-in screen's density: 2 pixels a device-independent unit.</summary>
        public float Density { get; set; } = 2f;
    }

    public interface IAttributeSet
    {
    }
}
