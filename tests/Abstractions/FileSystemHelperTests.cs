/*
 * Tests FileSystemHelper's attachment storage against a throwaway folder under the system temp
 * path. xUnit builds a new instance for each test, so each test initializes the helper on its own
 * fresh root, and Dispose deletes that tree afterwards. A recording graphic transformer takes the
 * image work. It records only the in-place resize call and touches no file, so every file the
 * tests see was written by the helper itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Pelravel.MobileServices.Abstractions;
using Xunit;

namespace ServicePro.Tests.Abstractions
{
    public class FileSystemHelperTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "fsh-" + Guid.NewGuid().ToString("N"));
        private readonly FileSystemHelper _storage = new FileSystemHelper();
        private readonly RecordingTransformer _transformer = new RecordingTransformer();

        public FileSystemHelperTests()
        {
            _storage.Initialize("Attachments", "Thumbnails", _root, true);
        }

        public void Dispose() => Directory.Delete(_root, true);

        private class RecordingTransformer : IGraphicTransformer
        {
            public readonly List<(string Path, TransformSettings Settings)> Resized = new List<(string, TransformSettings)>();

            public Task ResizeImageAsync(string filepath, TransformSettings settings)
            {
                Resized.Add((filepath, settings));
                return Task.CompletedTask;
            }

            public Task ResizeImageAsync(string originalFilePath, string newFilePath, TransformSettings settings) => Task.CompletedTask;

            public Task RotateImageAsync(string filepath, TransformSettings settings) => Task.CompletedTask;
        }

        [Fact]
        public async Task SavedImageAttachmentIsStoredWithAResizedThumbnail()
        {
            var saved = await _storage.SaveAsAttachmentAsync(new byte[] { 1, 2, 3 }, "photo.png", _transformer);

            Assert.Equal(Path.Combine(_root, "Attachments", "photo.png"), saved.FullName);
            Assert.True(_storage.AttachmentExists("photo.png"));
            // The transformer writes nothing, so this thumbnail file comes from the helper, which
            // then asks for it to be resized in place at the recorded path.
            Assert.True(_storage.ThumbnailExists("photo.png"));
            var (path, settings) = Assert.Single(_transformer.Resized);
            Assert.Equal(_storage.GetThumbnailFilePath("photo.png"), path);
            // For photo.png the settings are expected to carry IsJpeg false and MaxDimension 200.
            Assert.False(settings.IsJpeg);
            Assert.Equal(200, settings.MaxDimension);
            using (var stream = _storage.RetrieveAttachment("photo.png"))
                Assert.Equal(3, stream.Length);
        }

        [Fact]
        public async Task AnUppercaseImageExtensionGetsAJpegThumbnail()
        {
            await _storage.SaveAsAttachmentAsync(new byte[] { 1 }, "IMG_0001.JPG", _transformer);

            Assert.True(_storage.ThumbnailExists("IMG_0001.JPG"));
            // The extension check is expected to ignore case: .JPG counts as an image and as JPEG,
            // and the thumbnail keeps the attachment's name.
            Assert.True(Assert.Single(_transformer.Resized).Settings.IsJpeg);
            Assert.Equal("IMG_0001.JPG", _storage.GetThumbnailFilename("IMG_0001.JPG"));
        }

        [Fact]
        public async Task DocumentsGetNoThumbnail()
        {
            await _storage.SaveAsAttachmentAsync(new byte[] { 1 }, "report.pdf", _transformer);

            Assert.True(_storage.AttachmentExists("report.pdf"));
            Assert.False(_storage.ThumbnailExists("report.pdf"));
            Assert.Empty(_transformer.Resized);
            // A .pdf gets no thumbnail, no resize request and an empty thumbnail name.
            Assert.Equal(string.Empty, _storage.GetThumbnailFilename("report.pdf"));
        }

        [Fact]
        public void DeletingOnlyTouchesFilesInsideTheAttachmentFolders()
        {
            var outside = Path.Combine(_root, "keep.jpg");
            File.WriteAllText(outside, "x");
            var inside = _storage.GetAttachmentFilePath("old.jpg");
            File.WriteAllText(inside, "x");

            // The file at the root sits outside both attachment folders, so this call must leave
            // it, while the file inside is removed.
            _storage.DeleteAttachmentOrThumbnail(outside);
            _storage.DeleteAttachmentOrThumbnail(inside);

            Assert.True(File.Exists(outside));
            Assert.False(File.Exists(inside));
        }
    }
}
