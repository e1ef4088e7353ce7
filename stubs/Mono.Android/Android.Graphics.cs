// Stand-in for Mono.Android's Android.Graphics: bitmaps are decoded, scaled, rotated and compressed for
// real with the served SixLabors.ImageSharp. Only the members the parts call.
using System;
using System.IO;
using System.Threading.Tasks;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;

namespace Android.Graphics
{
    /// <summary>
    /// Bitmaps wrap ImageSharp images, so decoding, scaling, cropping, rotating and encoding do
    /// real work, while a matrix keeps only a summed rotation, resources decode to null and the
    /// canvas draws nothing.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        Image<Rgba32> image;

        internal Bitmap(Image<Rgba32> image)
        {
            this.image = image;
        }

        public int Width => image.Width;

        public int Height => image.Height;

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat()
            {
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat();

            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
            => new Bitmap(src.image.Clone(c => c.Resize(dstWidth, dstHeight, filter ? KnownResamplers.Bicubic : KnownResamplers.NearestNeighbor)));

        /// <summary>The given area of the source, turned by the matrix's rotation.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
            => new Bitmap(source.image.Clone(c => c.Crop(new Rectangle(x, y, width, height)).Rotate(m.Rotation)));

        /// <summary>Quality 0-100 applies to JPEG; PNG is lossless.</summary>
        public async Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            // Android throws for a quality outside 0 to 100, but here it is clamped to 1 to 100,
            // and any format other than Jpeg is written as PNG.
            if (format == CompressFormat.Jpeg)
                await image.SaveAsync(stream, new JpegEncoder { Quality = Math.Clamp(quality, 1, 100) });
            else
                await image.SaveAsync(stream, new PngEncoder());
            // Android returns false when it cannot compress, but here the result is true whenever
            // saving does not throw.
            return true;
        }

        public void Recycle()
        {
            image?.Dispose();
            image = null;
        }

        protected override void Dispose(bool disposing)
        {
            Recycle();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>Null when the file is missing or holds no image it can decode.</summary>
        public static Bitmap DecodeFile(string pathName)
        {
            try
            {
                return new Bitmap(Image.Load<Rgba32>(pathName));
            }
            catch (Exception e) when (e is IOException || e is UnknownImageFormatException || e is InvalidImageContentException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>The stand-in device has no packaged image files behind resource ids: null, as for a resource it can't decode.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => null;
    }

    public sealed class Matrix : Java.Lang.Object
    {
        /// <summary>Degrees clockwise; the only transform the parts set.</summary>
        internal float Rotation { get; private set; }

        /// <summary>
        /// Only the summed angle is kept, while Android's Matrix holds a full transform.
        /// </summary>
        public bool PostRotate(float degrees)
        {
            Rotation += degrees;
            return true;
        }
    }

    public struct Color
    {
        int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public static Color Red => new Color(unchecked((int)0xFFFF0000));

        public static Color Transparent => new Color(0);

        public byte A
        {
            get => (byte)(argb >> 24);
            set => argb = (argb & 0x00FFFFFF) | (value << 24);
        }

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        public int ToArgb() => argb;

        public static implicit operator int(Color color) => color.argb;

        public static bool operator ==(Color left, Color right) => left.argb == right.argb;

        public static bool operator !=(Color left, Color right) => left.argb != right.argb;

        public override bool Equals(object obj) => obj is Color other && other.argb == argb;

        public override int GetHashCode() => argb;

        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public class Paint : Java.Lang.Object
    {
        public sealed class Style : Java.Lang.Object
        {
            Style()
            {
            }

            public static Style Fill { get; } = new Style();

            public static Style Stroke { get; } = new Style();
        }

        public Color Color { get; set; }

        public float StrokeWidth { get; set; }

        public bool AntiAlias { get; set; }

        public Style PaintStyle { get; private set; } = Style.Fill;

        public void SetStyle(Style style)
        {
            PaintStyle = style;
        }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            Mode()
            {
            }

            public static Mode SrcIn { get; } = new Mode();
        }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }

        public float Top { get; }

        public float Right { get; }

        public float Bottom { get; }
    }

    public class Path : Java.Lang.Object
    {
        public sealed class Direction : Java.Lang.Object
        {
            Direction()
            {
            }

            public static Direction Cw { get; } = new Direction();
        }

        /// <summary>The rounded rectangles added, in order.</summary>
        public System.Collections.Generic.IList<(RectF Rect, float Rx, float Ry)> RoundRects { get; } = new System.Collections.Generic.List<(RectF, float, float)>();

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir)
        {
            RoundRects.Add((rect, rx, ry));
        }
    }

    /// <summary>A surface of the view's size; what is drawn on it is not kept.</summary>
    public class Canvas : Java.Lang.Object
    {
        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Draws nothing, unlike Android, which paints the path onto the canvas.
        /// </summary>
        public void DrawPath(Path path, Paint paint)
        {
        }
    }

    public class PointF : Java.Lang.Object
    {
    }
}
