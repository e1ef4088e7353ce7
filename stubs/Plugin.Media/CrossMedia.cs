// Stand-in for Plugin.Media's entry point (CrossMedia.Current), which is not served: the device's camera
// and gallery are one picture file (PictureFile, or the PLUGIN_MEDIA_PICTURE environment variable); each
// photo taken or picked is a new copy of it. With no picture file, the user cancels (null), as the library
// reports it.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new PictureFileMedia();
    }

    public class PictureFileMedia : IMedia
    {
        public static string PictureFile { get; set; } = Environment.GetEnvironmentVariable("PLUGIN_MEDIA_PICTURE");

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => File.Exists(PictureFile);

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => PickPhotoAsync();

        public Task<MediaFile> PickPhotoAsync()
        {
            if (!File.Exists(PictureFile))
                return Task.FromResult<MediaFile>(null);
            var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(PictureFile));
            File.Copy(PictureFile, copy);
            return Task.FromResult(new MediaFile(copy));
        }
    }
}
