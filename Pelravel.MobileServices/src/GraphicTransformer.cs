using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Pelravel.MobileServices.Abstractions;
using Application = Android.App.Application;
using Math = System.Math;

namespace Pelravel.MobileServices
{
    /// <summary>
    /// Provides the ability to resize and rotate images
    /// if necessary.
    /// </summary>
    public class GraphicTransformer : IGraphicTransformer
    {
        /// <summary>
        /// Resizes an image at a specified file path and places the resized image
        /// in a new path.
        /// </summary>
        /// <param name="originalFilePath">The original file path of the unresized image.</param>
        /// <param name="newFilePath">The file path where the resized image will be loaded.</param>
        /// <param name="settings">Settings to have applied when resizing the image.</param>
        public async Task ResizeImageAsync(string originalFilePath, string newFilePath, TransformSettings settings)
        {
            // The EXIF block is copied into the destination file first, which suggests it must
            // already hold the original image; the resize then rewrites it in place.
            CopyExif(originalFilePath, newFilePath);
            await ResizeImageAsync(newFilePath, settings);
        }

        /// <summary>
        /// Resizes the image at the specified path to the specified max dimension length.
        /// </summary>
        /// <param name="filepath">The file path where the image is located.</param>
        /// <param name="settings">Settings to have applied when resizing the image.</param>
        public async Task ResizeImageAsync(string filepath, TransformSettings settings)
        {
            using (var oldImage = BitmapFactory.DecodeFile(filepath))
            {
                // The scale factor is never above 1, so images are only shrunk. For example, a
                // 4000x3000 image with MaxDimension 1000 gives min(0.25, 0.333) = 0.25, which
                // yields 1000x750.
                var sf = GetScaleFactor(oldImage.Width, oldImage.Height, settings.MaxDimension);
                // A factor of 1 means the image already fits or MaxDimension is zero or negative,
                // so the file is left untouched.
                if (sf == 1)
                {
                    oldImage.Recycle();
                    return;
                }

                using (var newImage = Bitmap.CreateScaledBitmap(oldImage, (int)(oldImage.Width * sf), (int)(oldImage.Height * sf), false))
                {
                    // The scaled image is written to a sibling "_temp" file and then swapped in,
                    // so the original is not truncated before the new data exists.
                    using (var stream = File.Open(filepath + "_temp", FileMode.Create))
                    {
                        var format = settings.IsJpeg ? Bitmap.CompressFormat.Jpeg : Bitmap.CompressFormat.Png;
                        await newImage.CompressAsync(format, settings.Quality, stream);
                    }

                    // Bitmap compression drops metadata, so JPEG tags are copied from the
                    // still-unreplaced original before the swap. PNG output gets none.
                    if (settings.IsJpeg)
                        CopyExif(filepath, filepath + "_temp");

                    // Moves the temp file over the original. A null backup path means no backup
                    // copy is kept.
                    File.Replace(filepath + "_temp", filepath, null);

                    newImage.Recycle();
                }

                oldImage.Recycle();
            }
        }

        //Gets the factor required to resize the image.
        private static float GetScaleFactor(int width, int height, float maxDimension)
        {
            if (maxDimension <= 0)
                return 1f;

            // The ratio is taken per axis and the smaller one wins, so neither side ends up
            // exceeding maxDimension.
            var sf = Math.Min(maxDimension / width, maxDimension / height);
            return Math.Min(1, sf);
        }

        /// <summary>
        /// Will rotate the image based on the image's EXIF data.
        /// </summary>
        /// <param name="filepath">The file path where the image is located.</param>
        /// <param name="settings">The settings for how the image should be saved.</param>
        public async Task RotateImageAsync(string filepath, TransformSettings settings)
        {
            // Only the 90, 180 and 270 orientations cause a rewrite. All other values, and
            // unreadable EXIF, return 0 and leave the file alone.
            var rotation = GetRotation(filepath);
            if (rotation == 0)
                return;

            using (var rotatedImage = RotateImage(filepath, rotation))
            {
                // FileMode.Create truncates the original file. Its EXIF, including Orientation, is
                // not carried over to the rewritten image.
                using (var stream = File.Open(filepath, FileMode.Create))
                {
                    var format = settings.IsJpeg ? Bitmap.CompressFormat.Jpeg : Bitmap.CompressFormat.Png;
                    await rotatedImage.CompressAsync(format, settings.Quality, stream);
                }
                rotatedImage.Recycle();
            }
        }

        private static int GetRotation(string filepath)
        {
            try
            {
                var ei = new ExifInterface(filepath);
                var orientation = (Orientation)ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Orientation.Normal);

                switch (orientation)
                {
                    case Orientation.Rotate90:
                        return 90;
                    case Orientation.Rotate180:
                        return 180;
                    case Orientation.Rotate270:
                        return 270;
                    default:
                        return 0;
                }
            }
            catch (Exception)
            {
                // Any failure reading EXIF is treated as "no rotation" rather than an error.
                return 0;
            }
        }

        private static Bitmap RotateImage(string filePath, int rotation)
        {
            // The decoded source is recycled once the rotated copy exists. The caller owns and
            // disposes the returned bitmap.
            var oldImage = BitmapFactory.DecodeFile(filePath);
            var matrix = MatrixExtensions.WithRotation(rotation);
            var newImage = Bitmap.CreateBitmap(oldImage, 0, 0, oldImage.Width, oldImage.Height, matrix, true);
            oldImage.Recycle();
            return newImage;
        }

        public static void CopyExif(string originalPath, string newPath)
        {
            string[] attributes =
            {
                "DateTime",
                "DateTimeDigitized",
                "ExposureTime",
                "Flash",
                "FocalLength",
                "GPSAltitude",
                "GPSAltitudeRef",
                "GPSDateStamp",
                "GPSLatitude",
                "GPSLatitudeRef",
                "GPSLongitude",
                "GPSLongitudeRef",
                "GPSProcessingMethod",
                "GPSTimeStamp",
                "Model",
                "Make",
                "Orientation",
                "SubSecTime",
                "WhiteBalance"
            };

            try
            {
                // Failures such as a missing file or an unsupported format are swallowed, so
                // copying metadata is best effort and never aborts the caller.
                var originalExif = new ExifInterface(originalPath);
                var newExif = new ExifInterface(newPath);

                if (attributes.Length > 0)
                {
                    for (int i = 0; i < attributes.Length; i++)
                    {
                        var value = originalExif.GetAttribute(attributes[i]);
                        // Only tags present on the source are written, so existing tags on the
                        // destination are not blanked.
                        if (value != null)
                            newExif.SetAttribute(attributes[i], value);
                    }

                    // Nothing reaches disk until SaveAttributes runs, so all tags are written in
                    // one save.
                    newExif.SaveAttributes();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
