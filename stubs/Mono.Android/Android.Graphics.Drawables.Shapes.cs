// Stand-in for Mono.Android's Android.Graphics.Drawables.Shapes: shapes only name their kind.
namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }

    public class RectShape : Shape
    {
    }
}
