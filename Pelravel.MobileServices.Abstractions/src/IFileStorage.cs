using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// File access rooted at a base path, with attachment and thumbnail folders; Initialize must
    /// run before paths are used.
    /// </summary>
    public interface IFileStorage
    {
        bool Initialized { get; }

        /// <summary>
        /// Separators are exposed so callers can build paths that match the platform.
        /// </summary>
        char DirectorySeparator { get; }

        char AltDirectorySeparator { get; }

        /// <summary>
        /// Tries to open a file with the given name and file access.
        /// </summary>
        FileStream TryOpen(string filePath, FileAccess fileAccess);

        /// <summary>
        /// Tries to open a file with the given name and file access.
        /// </summary>
        FileStream TryOpen(FileInfo fileInfo, FileAccess fileAccess);

        /// <summary>
        /// Initialize the specified mainFolderName, thumbnailFolderName, specialFolder and shouldGenerateFolders.
        /// </summary>
        /// <param name="mainFolderName">Main folder name.</param>
        /// <param name="thumbnailFolderName">Thumbnail folder name.</param>
        /// <param name="specialFolder">Special folder.</param>
        /// <param name="shouldGenerateFolders">If set to <c>true</c> should generate folders.</param>
        void Initialize(string mainFolderName, string thumbnailFolderName, System.Environment.SpecialFolder specialFolder, bool shouldGenerateFolders);

        /// <summary>
        /// Initialize the specified mainFolderName, thumbnailFolderName, defaultPath and shouldGenerateFolders.
        /// </summary>
        /// <param name="mainFolderName">Main folder name.</param>
        /// <param name="thumbnailFolderName">Thumbnail folder name.</param>
        /// <param name="defaultPath">Default path.</param>
        /// <param name="shouldGenerateFolders">If set to <c>true</c> should generate folders.</param>
        void Initialize(string mainFolderName, string thumbnailFolderName, string defaultPath, bool shouldGenerateFolders);

        /// <summary>
        /// Does the file exist.
        /// </summary>
        /// <returns><c>true</c>, if file exists was doesed, <c>false</c> otherwise.</returns>
        /// <param name="filePath">File path.</param>
        /// <param name="caller">The member name which called the function</param>
        bool FileExists(string filePath, [CallerMemberName]string caller = "");

        /// <summary>
        /// Does the directory exist.
        /// </summary>
        /// <returns><c>true</c>, if directory exists was doesed, <c>false</c> otherwise.</returns>
        /// <param name="folderPath">Folder path.</param>
        bool DirectoryExists(string folderPath, [CallerMemberName]string caller = "");

        /// <summary>
        /// Gets the base path.
        /// </summary>
        /// <returns>The base path.</returns>
        string GetBasePath();

        /// <summary>
        /// Gets the or create a new directory.
        /// </summary>
        /// <returns>The or create a new directory.</returns>
        DirectoryInfo GetOrCreateDirectory(string path);

        /// <summary>
        /// Gets the work order assets folder.
        /// </summary>
        /// <returns>The work order assets folder.</returns>
        DirectoryInfo GetAttachmentFolder();

        /// <summary>
        /// Gets a file or folder path with the base path auto included.
        /// </summary>
        /// <returns>The path full file or folder path with the file storage base path included.</returns>
        /// <param name="fileOrFolderName">File or folder name.</param>
        string GetPath(string fileOrFolderName, [CallerMemberName]string caller = "");

        /// <summary>
        /// Gets the attachment file path.
        /// </summary>
        /// <returns>The attachment file path.</returns>
        /// <param name="fileName">File name.</param>
        string GetAttachmentFilePath(string fileName);

        /// <summary>
        /// Thumbnail path for an attachment name; compare GetThumbnailFilename, which maps only the
        /// name.
        /// </summary>
        string GetThumbnailFilePath(string fileName);

        /// <summary>
        /// Gets the thumbnail folder.
        /// </summary>
        /// <returns>The thumbnail folder.</returns>
        DirectoryInfo GetThumbnailFolder();

        /// <summary>
        /// Full path of the attachment folder as a string.
        /// </summary>
        string GetAttachmentFolderPath();

        /// <summary>
        /// Writes bytes as an attachment; the transformer is passed in for image handling, such as
        /// making thumbnails.
        /// </summary>
        Task<FileInfo> SaveAsAttachmentAsync(byte[] bytes, string filename, IGraphicTransformer transformer, CancellationToken token = default);

        /// <summary>
        /// Derives the thumbnail file name from the base attachment name.
        /// </summary>
        string GetThumbnailFilename(string baseFileName);

        /// <summary>
        /// Generates an attachment thumbnail.
        /// </summary>
        /// <param name="baseFileName">Base size file information.</param>
        /// <param name="transformer">The image transformer.</param>
        /// <returns>The FileInfo of the generated image thumbnail.</returns>
        /// <exception cref="ArgumentException">Base size file does not exist and fullFilepath was not provided.</exception>
        Task<FileInfo> GenerateAttachmentThumbnail(FileInfo baseFileName, IGraphicTransformer transformer);

        /// <summary>
        /// Copies an existing file into attachment storage.
        /// </summary>
        Task<FileInfo> SaveAttachment(string fullFilepath, IGraphicTransformer transformer, CancellationToken token = default);

        /// <summary>
        /// Retrievings an stream to the attachment.
        /// </summary>
        /// <returns>The attachment stream.</returns>
        /// <param name="filename">File name.</param>
        Stream RetrieveAttachment(string filename);

        /// <summary>
        /// Thumbnail existence is checked apart from the attachment, since either can be present
        /// without the other.
        /// </summary>
        bool ThumbnailExists(string fileName);

        /// <summary>
        /// A single call serves both kinds of file, depending on the name given.
        /// </summary>
        void DeleteAttachmentOrThumbnail(string filename);

        /// <summary>
        /// Checks the attachment folder for the given name.
        /// </summary>
        bool AttachmentExists(string filename);

        /// <summary>
        /// Thumbnail path for the given name.
        /// </summary>
        string GetThumbnailPath(string filename);

        /// <summary>
        /// A null predicate applies no filter.
        /// </summary>
        void DeleteAllFolderAndContents(Func<FileInfo, bool> predicate = null);

        /// <summary>
        /// Deletes the files under filePath that match; the flag also removes the directory itself.
        /// </summary>
        void DeleteFiles(string filePath, Func<FileInfo, bool> predicate, bool shouldDeleteDirectory);
    }
}
