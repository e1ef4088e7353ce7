// Stand-in for ZXing.Net.Mobile, which is not served: the device's camera scanner. The camera is played
// by a picture file (CameraImagePath, or the ZXING_CAMERA_IMAGE environment variable) that the launcher
// or a test names; the barcode in it is decoded for real with the served ZXing.Net.
using System;
using System.IO;
using System.Threading.Tasks;
using StbImageSharp;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool AutoRotate { get; set; }
    }

    public class MobileBarcodeScanner
    {
        /// <summary>The picture the camera sees; no picture, or one without a barcode, is a scan the user cancels.</summary>
        public static string CameraImagePath { get; set; } = Environment.GetEnvironmentVariable("ZXING_CAMERA_IMAGE");

        private TaskCompletionSource<Result> _scan;

        public bool UseCustomOverlay { get; set; }

        public string BottomText { get; set; }

        /// <summary>Scans what the camera sees; the result is null when nothing is read or the scan is cancelled.</summary>
        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var scan = _scan = new TaskCompletionSource<Result>();
            Task.Run(() =>
            {
                try
                {
                    scan.TrySetResult(Decode(CameraImagePath, options));
                }
                catch (Exception e)
                {
                    scan.TrySetException(e);
                }
            });
            return scan.Task;
        }

        public void Cancel()
        {
            _scan?.TrySetResult(null);
        }

        private static Result Decode(string path, MobileBarcodeScanningOptions options)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            ImageResult image;
            using (var stream = File.OpenRead(path))
                image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            var reader = new BarcodeReaderGeneric { AutoRotate = options?.AutoRotate ?? false };
            return reader.Decode(new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
        }
    }
}
