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
            if (format == CompressFormat.Jpeg)
                await image.SaveAsync(stream, new JpegEncoder { Quality = Math.Clamp(quality, 1, 100) });
            else
                await image.SaveAsync(stream, new PngEncoder());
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

        public bool PostRotate(float degrees)
        {
            Rotation += degrees;
            return true;
        }
    }

    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public int ToArgb() => argb;
    }
}
