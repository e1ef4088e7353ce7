/*
 * Exercises GraphicTransformer on JPEG files it rewrites in place. Photo writes a blank image
 * carrying an orientation tag and a make tag. Read identifies the size and those two tags without
 * decoding the pixels. Each test compares sizes, tags or raw bytes before and after resizing or
 * rotating. Every test instance works in its own temp directory, which Dispose deletes along with
 * everything in it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Pelravel.MobileServices;
using Pelravel.MobileServices.Abstractions;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Metadata.Profiles.Exif;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace ServicePro.Tests.MobileServices
{
    public class GraphicTransformerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "gt-" + Guid.NewGuid().ToString("N"));
        private readonly GraphicTransformer _transformer = new GraphicTransformer();
        /// <summary>
        /// Shared settings: JPEG output at quality 90, with the longer side limited to 100 pixels.
        /// </summary>
        private static readonly TransformSettings Jpeg = new TransformSettings { IsJpeg = true, Quality = 90, MaxDimension = 100 };

        public GraphicTransformerTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        private string Photo(int width, int height, ushort orientation)
        {
            var path = Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".jpg");
            using (var image = new Image<Rgba32>(width, height))
            {
                image.Metadata.ExifProfile = new ExifProfile();
                image.Metadata.ExifProfile.SetValue(ExifTag.Orientation, orientation);
                image.Metadata.ExifProfile.SetValue(ExifTag.Make, "Pelravel");
                image.Save(path, new JpegEncoder());
            }
            return path;
        }

        private static (int Width, int Height, string Orientation, string Make) Read(string path)
        {
            var info = Image.Identify(path);
            var exif = info.Metadata.ExifProfile;
            // Each tag comes back as a string, or null when the profile or the tag is missing.
            return (info.Width, info.Height, exif?.GetValue(ExifTag.Orientation)?.Value.ToString(), exif?.GetValue(ExifTag.Make)?.Value);
        }

        [Fact]
        public async Task LargePhotoShrinksToTheMaxDimensionKeepingItsExif()
        {
            // 400 by 300 scaled by 100/400 = 0.25 gives 100 by 75. Resizing leaves the orientation
            // tag 6 and the make tag as they were.
            var path = Photo(400, 300, 6);

            await _transformer.ResizeImageAsync(path, Jpeg);

            Assert.Equal((100, 75, "6", "Pelravel"), Read(path));
            // No temporary file is left next to the photo after it is rewritten.
            Assert.False(File.Exists(path + "_temp"));
        }

        [Theory]
        [InlineData(80, 60, 100)]
        [InlineData(400, 300, 0)]
        public async Task PhotoWithinTheMaxDimensionOrWithNoneIsLeftAlone(int width, int height, float maxDimension)
        {
            // 80 by 60 is already within 100, and a MaxDimension of 0 sets no limit, so in both
            // cases the file must stay the same byte for byte.
            var path = Photo(width, height, 1);
            var before = File.ReadAllBytes(path);

            await _transformer.ResizeImageAsync(path, new TransformSettings { IsJpeg = true, Quality = 90, MaxDimension = maxDimension });

            Assert.Equal(before, File.ReadAllBytes(path));
        }

        [Theory]
        [InlineData(6, 30, 40)]
        [InlineData(3, 40, 30)]
        [InlineData(8, 30, 40)]
        public async Task PhotoIsTurnedUprightByItsExifOrientation(ushort orientation, int width, int height)
        {
            // A 40 by 30 photo with orientation 6 or 8 needs a quarter turn, which swaps it to 30
            // by 40. Orientation 3 needs a half turn, which keeps it at 40 by 30.
            var path = Photo(40, 30, orientation);

            await _transformer.RotateImageAsync(path, Jpeg);

            var (w, h, _, _) = Read(path);
            Assert.Equal((width, height), (w, h));
        }

        [Fact]
        public async Task UprightPhotoIsNotRewritten()
        {
            // Orientation 1 is already upright, so the file's bytes must not change.
            var path = Photo(40, 30, 1);
            var before = File.ReadAllBytes(path);

            await _transformer.RotateImageAsync(path, Jpeg);

            Assert.Equal(before, File.ReadAllBytes(path));
        }
    }
}
