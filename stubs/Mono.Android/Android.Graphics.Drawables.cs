// Stand-in for Mono.Android's Android.Graphics.Drawables: drawables hold what is set on them (colour,
// stroke, bounds, tint, states); nothing is drawn.
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Color? ColorFilter { get; private set; }

        public PorterDuff.Mode ColorFilterMode { get; private set; }

        public ColorStateList TintList { get; set; }

        public PorterDuff.Mode TintMode { get; set; }

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public (int Left, int Top, int Right, int Bottom) Bounds { get; private set; }

        public void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds = (left, top, right, bottom);
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = color;
            ColorFilterMode = mode;
        }

        public void ClearColorFilter()
        {
            ColorFilter = null;
        }

        public Drawable Mutate() => this;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public float CornerRadius { get; private set; }

        public void SetColor(int argb)
        {
            Color = argb;
        }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape shape)
        {
            Shape = shape;
        }

        public Shape Shape { get; }

        public Paint Paint { get; } = new Paint();
    }

    public class LayerDrawable : Drawable
    {
        readonly Dictionary<int, Drawable> layers = new Dictionary<int, Drawable>();

        /// <summary>
        /// The layers passed in are ignored here, unlike Android, where they become the drawable's
        /// layers; only drawables later given to SetDrawableByLayerId can be found.
        /// </summary>
        public LayerDrawable(Drawable[] layers)
        {
        }

        /// <summary>
        /// Any id is stored and true is returned, unlike Android, which returns false when no layer
        /// has that id.
        /// </summary>
        public bool SetDrawableByLayerId(int id, Drawable drawable)
        {
            layers[id] = drawable;
            return true;
        }

        public Drawable FindDrawableByLayerId(int id) => layers.TryGetValue(id, out var drawable) ? drawable : null;
    }

    public class StateListDrawable : Drawable
    {
        /// <summary>The states in the order added; the first whose states all hold is drawn.</summary>
        public IList<(int[] States, Drawable Drawable)> States { get; } = new List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable)
        {
            States.Add((stateSet, drawable));
        }
    }
}
