using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// A Baseline implementation of a FileSystem helper.
    /// </summary>
    public class FileSystemHelper : IFileStorage
    {
        /// <summary>
        /// Stays null after Initialize with a SpecialFolder, then gets filled in and cached by
        /// GetBasePath on first use.
        /// </summary>
        private string _defaultPath;
        private string _attachmentFolderName;
        private string _thumbnailFolderName;

        private Environment.SpecialFolder _folderIdentifier;
        private bool _initialized;

        /// <summary>
        /// Returns the folder name for the attachments.
        /// </summary>
        public string AttachmentFolderName => _attachmentFolderName;

        /// <summary>
        /// Returns the directory name for the thumbnails.
        /// </summary>
        public string ThumbnailFolderName => _thumbnailFolderName;

        /// <summary>
        /// Represents the <see cref="Environment.SpecialFolder"/> that means default offline folder.
        /// </summary>
        public Environment.SpecialFolder FolderIdentifier => _folderIdentifier;

        /// <summary>
        /// Returns true if the current Instance has been initialized.
        /// </summary>
        public bool Initialized => _initialized;

        /// <inheritdoc />
        public char DirectorySeparator => Path.DirectorySeparatorChar;

        /// <inheritdoc />
        public char AltDirectorySeparator => Path.AltDirectorySeparatorChar;

        /// <summary>
        /// Initializes the <see cref="IFileStorage"/> instance.
        /// <para>
        /// Invoking this function is required for certain functions to work.
        /// </para>
        /// </summary>
        /// <param name="mainAttachmentsFolderName">Represents the name of the main folder that all attachments will be saved etc.</param>
        /// <param name="thumbnailFolderName">Represents the name of the folder within the <paramref name="mainAttachmentsFolderName"/> name.</param>
        /// <param name="shouldGenerateFolders">If <c>true</c>, the directories will be generated once initialized.</param>
        private void BaseInitialize(string mainAttachmentsFolderName, string thumbnailFolderName, bool shouldGenerateFolders)
        {
            if (string.IsNullOrWhiteSpace(mainAttachmentsFolderName))
            {
                throw new ArgumentNullException(nameof(mainAttachmentsFolderName),
                    $"You need to have a valid {nameof(mainAttachmentsFolderName)} to properly initialize.");
            }

            if (string.IsNullOrWhiteSpace(thumbnailFolderName))
            {
                throw new ArgumentNullException(nameof(thumbnailFolderName),
                    $"Cannot initialize without a valid folder name for the nameof{thumbnailFolderName}");
            }

            _attachmentFolderName = mainAttachmentsFolderName;
            _thumbnailFolderName = thumbnailFolderName;

            // The flag is set before the folders are created because GetBasePath throws until it
            // is true.
            _initialized = true;

            if (shouldGenerateFolders)
            {
                GetAttachmentFolder();
                GetThumbnailFolder();
            }
        }

        /// <summary>
        /// Initializes the <see cref="FileSystemHelper"/> with a <see cref="Environment.SpecialFolder" />
        /// </summary>
        /// <param name="mainAttachmentsFolderName">Represents the name of the main folder that all attachments will be saved etc.</param>
        /// <param name="thumbnailFolderName">Represents the name of the folder within the <paramref name="mainAttachmentsFolderName"/> name.</param>
        /// <param name="specialFolder">Represents the <see cref="Environment.SpecialFolder"/> in which all the files will operate on.</param>
        /// <param name="shouldGenerateFolders">If <c>true</c>, the directories will be generated once initialized.</param>
        public void Initialize(string mainAttachmentsFolderName, string thumbnailFolderName, Environment.SpecialFolder specialFolder,
            bool shouldGenerateFolders)
        {
            _folderIdentifier = specialFolder;
            BaseInitialize(mainAttachmentsFolderName, thumbnailFolderName, shouldGenerateFolders);
        }

        /// <summary>
        /// Initializes the <see cref="FileSystemHelper"/> with a <paramref name="defaultPath"/>
        /// </summary>
        /// <param name="mainAttachmentsFolderName">Represents the name of the main folder that all attachments will be saved etc.</param>
        /// <param name="thumbnailFolderName">Represents the name of the folder within the <paramref name="mainAttachmentsFolderName"/> name.</param>
        /// <param name="defaultPath"> The FULL PATH to the folder that you basically want to complete with other passed in paths.</param>
        /// <param name="shouldGenerateFolders">If <c>true</c>, the directories will be generated once initialized.</param>
        public void Initialize(string mainAttachmentsFolderName, string thumbnailFolderName, string defaultPath, bool shouldGenerateFolders)
        {
            if (string.IsNullOrWhiteSpace(defaultPath))
            {
                throw new ArgumentNullException(nameof(defaultPath),
                    $"You need to have a valid {nameof(defaultPath)} to properly initialize.");
            }

            _defaultPath = defaultPath;
            BaseInitialize(mainAttachmentsFolderName, thumbnailFolderName, shouldGenerateFolders);
        }

        /// <inheritdoc />
        public bool FileExists(string filePath, [CallerMemberName] string caller = "")
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentNullException(nameof(filePath),
                    $@"Please provide a valid {nameof(filePath)} that you want to check. The call to this function originated from {caller}");

            return File.Exists(filePath);
        }

        /// <inheritdoc />
        public bool DirectoryExists(string folderPath, [CallerMemberName] string caller = "")
        {
            if (string.IsNullOrWhiteSpace(folderPath))
                throw new ArgumentNullException(nameof(folderPath),
                    $@"Please provide a valid {nameof(folderPath)} that you want to check. The call to this function originated from {caller}");

            return Directory.Exists(folderPath);
        }

        /// <inheritdoc />
        public bool AttachmentExists(string fileName) => FileExists(GetAttachmentFilePath(fileName));

        /// <inheritdoc />
        public bool ThumbnailExists(string fileName) => FileExists(GetThumbnailFilePath(fileName));

        /// <inheritdoc />
        public virtual void DeleteAllFolderAndContents(Func<FileInfo, bool> predicate = null)
        {
            // Subfolders go first and are removed when empty; the base folder only has its own
            // files deleted and is never removed.
            DeleteFiles(GetAttachmentFolderPath(), predicate, true);
            DeleteFiles(GetThumbnailFolderPath(), predicate, true);
            DeleteFiles(GetBasePath(), predicate, false);
        }

        /// <inheritdoc />
        public virtual void DeleteFiles(string filePath, Func<FileInfo, bool> predicate, bool shouldDeleteDirectory)
        {
            if (!Directory.Exists(filePath)) return;

            var directoryInfo = new DirectoryInfo(filePath);
            var files = directoryInfo.GetFiles();

            // A directory with no files returns early, so an empty folder is not removed here.
            if (files.Count() <= 0) return;

            var shadedFiles = predicate != null ? files.Where(predicate) : files;

            foreach (var file in shadedFiles)
                TryDeleteFile(file);

            // files holds the listing taken before deletion and was shown above to be non-empty,
            // so this condition never holds and the directory stays.
            if (shouldDeleteDirectory && files.Count() == 0)
                directoryInfo.Delete();
        }

        /// <summary>
        /// Attempts to delete a file.
        /// </summary>
        /// <remarks>
        /// Generally overridden if a particular Platform has need of adding
        /// extra logic before trying to delete the file. e.g. Windows requeries
        /// the file delete.
        /// </remarks>
        protected virtual void TryDeleteFile(FileInfo fileInfo) => fileInfo.Delete();

        /// <inheritdoc />
        public virtual void DeleteAttachmentOrThumbnail(string fullFilePath)
        {
            if (string.IsNullOrWhiteSpace(fullFilePath))
                throw new ArgumentNullException(nameof(fullFilePath),
                    $@"Please provide a valid name of the file you want to delete");

            var file = new FileInfo(fullFilePath);

            // Ignore if the file does not exist.
            if (!file.Exists) return;

            // Only delete the files if they are within the one of the two folders.
            if (file.Directory.Name == AttachmentFolderName || file.Directory.Name == ThumbnailFolderName)
                TryDeleteFile(file);
        }

        /// <summary>
        /// Generates a low resolution type of <see cref="FileInfo"/>.
        /// </summary>
        public async Task<FileInfo> GenerateAttachmentThumbnail(FileInfo baseFileInfo, IGraphicTransformer transformer)
        {
            if (baseFileInfo == null)
                throw new ArgumentNullException(nameof(baseFileInfo), "Please provide a valid baseFileInfo to generate an attachment thumbnail.");

            if (transformer == null)
                throw new ArgumentNullException(nameof(transformer), $"You need to have a valid {nameof(IGraphicTransformer)} class to properly create thumbnail(s).");

            // FileInfo.Extension includes the leading dot and the comparison ignores case, so
            // ".JPG" is accepted.
            var supportedExtensions = new[] { "jpg", "png", "bmp", "gif", ".jpg", ".png", ".bmp", ".gif" };

            // Ignore if the file is not the correct extension.
            if (!supportedExtensions.Contains(baseFileInfo.Extension, StringComparer.OrdinalIgnoreCase)) return null;

            var thumbnailPath = GetThumbnailFilePath(baseFileInfo.Name);

            // Ignore if the path already exists.
            if (File.Exists(thumbnailPath)) return null;

            // The original is copied first so the transformer resizes the copy in place and the
            // source stays untouched.
            File.Copy(baseFileInfo.FullName, thumbnailPath);

            var transformSettings = new TransformSettings
            {
                IsJpeg = !string.Equals(baseFileInfo.Extension, ".png", StringComparison.OrdinalIgnoreCase),
                Quality = 70,
                MaxDimension = 200
            };

            await transformer.ResizeImageAsync(thumbnailPath, transformSettings);

            return new FileInfo(thumbnailPath);
        }

        /// <summary>
        /// Gets or creates a folder based on the passed in <paramref name="path"/>.
        /// </summary>
        public DirectoryInfo GetOrCreateDirectory(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentNullException(nameof(path));

            // The path is normalized to one trailing separator, for example "a/b//" becomes "a/b/"
            // on Unix.
            path = $"{path.TrimEnd(DirectorySeparator, AltDirectorySeparator)}{DirectorySeparator}";

            return Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Returns the Base Directory for this File System Helper.
        /// Either the explicitly set default path, or the result of calling Environment.GetFolderPath() with the current folder type.
        /// GetBasePath does not create the directories, if they don't already exist.
        /// </summary>
        /// <returns>cached default path or a created full path based on the type of folder we are
        /// dealing with..</returns>
        public string GetBasePath()
        {
            if (!_initialized)
                throw new NotSupportedException("This function cannot be called unless the Initialize function has been called!");

            // The path is cached on first call; the folder is not created.
            return _defaultPath ?? (_defaultPath = Environment.GetFolderPath(FolderIdentifier));
        }

        /// <summary>
        /// Gets the proper path to retrieve based off of the provided <paramref name="fileOrFolderName"/> and the <see cref="GetBasePath"/> function.
        /// </summary>
        /// <param name="fileOrFolderName">The name of the folder or file. It'll <see cref="Path.Combine(string, string)"/> them for you!</param>
        public string GetPath(string fileOrFolderName, [CallerMemberName] string caller = "")
        {
            if (string.IsNullOrWhiteSpace(fileOrFolderName))
                throw new ArgumentNullException(nameof(fileOrFolderName),
                    $@"This was called from {caller}, which needs to contain a proper value. Also, please ensure that the {nameof(Initialize)} function was called before using this function.");

            return Path.Combine(GetBasePath(), fileOrFolderName);
        }

        /// <inheritdoc />
        public string GetAttachmentFilePath(string fileName) => Path.Combine(GetAttachmentFolderPath(), fileName);

        /// <inheritdoc />
        public string GetThumbnailFilePath(string fileName) => Path.Combine(GetThumbnailFolderPath(), fileName);

        /// <inheritdoc />
        public string GetAttachmentFolderPath() => GetPath(AttachmentFolderName);

        /// <inheritdoc />
        public string GetThumbnailFolderPath() => GetPath(ThumbnailFolderName);

        /// <inheritdoc />
        public DirectoryInfo GetAttachmentFolder() => GetOrCreateDirectory(GetAttachmentFolderPath());

        /// <inheritdoc />
        public DirectoryInfo GetThumbnailFolder() => GetOrCreateDirectory(GetThumbnailFolderPath());

        /// <inheritdoc />
        public string GetThumbnailFilename(string baseFilename)
        {
            if (string.IsNullOrWhiteSpace(baseFilename))
                throw new ArgumentNullException(nameof(baseFilename), "Please provide a valid baseFilename you want to get the file name for.");

            var imageFilters = new[] { "jpg", "png", "bmp", "gif" };
            var whichExt = baseFilename.Split('.');
            // The part after the last dot is compared ignoring case without the dot; an image
            // name is returned as it is and anything else gives an empty string.
            var fileExt = whichExt[whichExt.Length - 1];

            if (!imageFilters.Contains(fileExt, StringComparer.OrdinalIgnoreCase)) return string.Empty;

            return baseFilename;
        }

        /// <inheritdoc />
        public string GetThumbnailPath(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
                throw new ArgumentNullException(nameof(filename), "Please provide a valid filename of the thumbnail file you want the path for");

            // GetPath combines the base path again, but Path.Combine keeps only a rooted second
            // argument, so an absolute base path passes through unchanged.
            return GetPath(Path.Combine(GetBasePath(), ThumbnailFolderName, filename));
        }

        /// <inheritdoc />
        public Stream RetrieveAttachment(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
                throw new ArgumentNullException(nameof(filename), "Please provide a valid filename you want to retrieve");

            return File.Open(GetAttachmentFilePath(filename), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        /// <inheritdoc />
        public async Task<FileInfo> SaveAsAttachmentAsync(byte[] bytes, string filename, IGraphicTransformer transformer,
            CancellationToken token = default)
        {
            // A null array throws NullReferenceException here instead of ArgumentNullException.
            if (bytes.Length == 0)
                throw new ArgumentNullException(nameof(bytes), "Provide a valid bytes that you want save.");

            if (string.IsNullOrWhiteSpace(filename))
                throw new ArgumentNullException(nameof(filename), "Please provide a valid filename you want to retrieve");

            if (transformer == null)
                throw new ArgumentNullException(nameof(transformer), $"You need to have a valid {nameof(IGraphicTransformer)} class to properly create thumbnail(s).");

            var filepath = GetAttachmentFilePath(filename);

            // Overwrites any attachment with the same name, and the attachment folder must already
            // exist.
            File.WriteAllBytes(filepath, bytes);

            var retval = new FileInfo(filepath);

            // The thumbnail result is ignored; null only means the type is not supported or a
            // thumbnail already exists.
            await GenerateAttachmentThumbnail(retval, transformer);

            return retval;
        }

        /// <inheritdoc />
        public async Task<FileInfo> SaveAttachment(string fullFilepath, IGraphicTransformer transformer,
            CancellationToken token = default)
        {
            if (string.IsNullOrWhiteSpace(fullFilepath))
                throw new ArgumentNullException(nameof(fullFilepath), "Please provide a valid fullFilepath you want to save");

            if (transformer == null)
                throw new ArgumentNullException(nameof(transformer), $"You need to have a valid {nameof(IGraphicTransformer)} class to properly create thumbnail(s).");

            var originalFileInfo = new FileInfo(fullFilepath);
            var attachmentFilepath = GetAttachmentFilePath(originalFileInfo.Name);

            // File.Copy throws if an attachment with that name already exists.
            File.Copy(fullFilepath, attachmentFilepath);

            var attachmentFileInfo = new FileInfo(attachmentFilepath);

            await GenerateAttachmentThumbnail(attachmentFileInfo, transformer);

            return attachmentFileInfo;
        }

        /// <summary>
        /// Attempts to open the file located at the <paramref name="filePath"/> with the given <paramref name="fileAccess"/> 
        /// </summary>
        /// <param name="filePath">The file that needs to be opened.</param>
        /// <param name="fileAccess">The access of the file that will be opened.</param>
        /// <returns>Returns a <see cref="FileStream"/> representation of a the file.</returns>
        public FileStream TryOpen(string filePath, FileAccess fileAccess)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException($"{nameof(filePath)} must have a valid value.");

            return TryOpen(new FileInfo(filePath), fileAccess);
        }

        /// <summary>
        /// Attempts to open the file in the <paramref name="fileInfo"/> parameter with the given <paramref name="fileAccess"/> 
        /// </summary>
        /// <param name="fileInfo">The file that needs to be opened.</param>
        /// <param name="fileAccess">The access of the file that will be opened.</param>
        /// <returns>Returns a <see cref="FileStream"/> representation of the file.</returns>
        public virtual FileStream TryOpen(FileInfo fileInfo, FileAccess fileAccess)
        {
            // FileMode.Open throws when the file is missing, so the null check below only catches
            // a null fileInfo.
            var fileStream = fileInfo?.Open(FileMode.Open, fileAccess);

            if (fileStream == null)
                throw new ApplicationException($"{nameof(fileInfo)} cannot be empty or null.");

            return fileStream;
        }
    }
}
