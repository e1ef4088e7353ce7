/*
 * Builds password-protected zip archives at compression level 9 in app file storage. ZipFile
 * archives one named file. ZipAll archives the folder that will hold the output archive,
 * recursively. Both open a ZipOutputStream, set level and password, and delegate to ZipSingleFile
 * or ZipFolder, which call AddFileToZip for each file. That method streams each file into its own
 * entry. The output archive itself is excluded by name while walking folders.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using Pelravel.MobileServices;
using Xamarin.Essentials;

namespace Common.Helpers
{
    public static class ZipHelper
    {
        /// <summary>
        /// The password depends on whether the app name contains "PULSE".
        /// </summary>
        private static string PasswordString => AppInfo.Name.Contains("PULSE") ? "<PULSE_ZIP_PASSWORD>" : "<ZIP_PASSWORD>";

        /// <summary>
        /// Folder names are compared exactly, and a new list is built on each access.
        /// </summary>
        static List<string> FoldersToSkip => new List<string>
        {
            "Caches",
            "WebKit"
        };

        public static async Task<string> ZipFile(string fileName, string outputName)
        {
            string zipFileLocation = CrossFileStorage.Current.GetPath(outputName, nameof(ZipFile));

            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFileLocation)))
            {
                zip.SetLevel(9);
                zip.Password = PasswordString;

                // If the source file does not exist, the archive is finished with no entries.
                await ZipSingleFile(outputName, zip, fileName);

                // Makes finishing and disposing the zip stream also close the underlying file
                // stream.
                zip.IsStreamOwner = true;
                zip.Finish();
            }

            return zipFileLocation;
        }


        public static async Task<string> ZipAll(string outputName)
        {
            string zipFileLocation = CrossFileStorage.Current.GetPath(outputName, nameof(ZipAll));

            // The archive's own directory is the root, so the walk includes everything beside and
            // below the output file.
            FileInfo zipFile = new FileInfo(zipFileLocation);

            using (ZipOutputStream zip = new ZipOutputStream(zipFile.Create()))
            {
                zip.SetLevel(9);
                zip.Password = PasswordString;

                await ZipFolder(outputName, zipFile.Directory, zipFile.Directory, zip);

                zip.IsStreamOwner = true;
                zip.Finish();
            }

            return zipFileLocation;
        }

        private static async Task ZipSingleFile(string outputName, ZipOutputStream zStream, string fileName)
        {
            FileInfo file = new FileInfo(CrossFileStorage.Current.GetPath(fileName, nameof(ZipSingleFile)));

            if (file.Exists)
            {
                await AddFileToZip(zStream, string.Empty, file);
            }
        }

        /// <summary>
        /// Depth-first: subfolders are zipped before the current folder's files. Folders whose
        /// names start with "." or appear in FoldersToSkip are skipped along with everything under
        /// them.
        /// </summary>
        private static async Task ZipFolder(string outputName, DirectoryInfo rootFolder, DirectoryInfo currentFolder, ZipOutputStream zStream)
        {
            //Filter out empty directories, they will stop us Zipping
            List<DirectoryInfo> folders = currentFolder.GetDirectories().ToList();
            folders = folders.Where(x => !x.Name.StartsWith(".") && !FoldersToSkip.Contains(x.Name)).ToList();
            
            foreach (DirectoryInfo folder in folders)
            {
                await ZipFolder(outputName, rootFolder, folder, zStream);
            }

            // The root gives "/" (length 1), so its files get no prefix. Root "/data" with folder
            // "/data/logs" gives "/logs/", so entries there are named "/logs/name".
            string relativePath = currentFolder.FullName.Substring(rootFolder.FullName.Length) + "/";
            if (relativePath.Length > 1)
            {
                ZipEntry dirEntry = new ZipEntry(relativePath);
                dirEntry.DateTime = System.DateTime.Now;
                dirEntry.IsCrypted = true;
            }

            FileInfo[] files = currentFolder.GetFiles();
            foreach (FileInfo file in files)
            {
                // Skips the archive being written, which sits in the root folder.
                if (file.Name == outputName)
                    continue;

                await AddFileToZip(zStream, relativePath, file);
            }
        }

        private static async Task AddFileToZip(ZipOutputStream zStream, string relativePath, FileInfo file)
        {
            const int buffSize = 4096;
            var buffer = new byte[buffSize];

            // Each entry is encrypted with the stream's password and named by its relative path
            // plus file name.
            ZipEntry entry = new ZipEntry((relativePath.Length > 1 ? relativePath : string.Empty) + file.Name);
            entry.DateTime = System.DateTime.Now;
            entry.IsCrypted = true;

            zStream.PutNextEntry(entry);

            using (var fs = CrossFileStorage.Current.TryOpen(file.FullName, FileAccess.ReadWrite))
            {
                int sourceBytes;
                //Check to see if we are locked for some reason
                do
                {
                    //File is accessible
                    if (fs != null)
                    {
                        // Copies in 4096-byte chunks until a read returns 0, which ends the loop.
                        sourceBytes = await fs.ReadAsync(buffer, 0, buffer.Length);
                        await zStream.WriteAsync(buffer, 0, sourceBytes);
                    }
                    //we are locked
                    else
                    {
                        // When TryOpen returns null, the file is copied beside itself (for example
                        // "log.txt" becomes "log_TEMP.txt"). The copy is zipped under its own name
                        // and then deleted. sourceBytes stays 0 so the loop ends.
                        sourceBytes = 0;
                        //copy file
                        string tempFilePath = file.FullName.Replace(file.Extension, $"_TEMP{file.Extension}");
                        File.Copy(file.FullName, tempFilePath);
                        //add to zip
                        await AddFileToZip(zStream, relativePath, new FileInfo(tempFilePath));
                        //delete file
                        File.Delete(tempFilePath);
                    }
                } while (sourceBytes > 0);
            }
        }
    }
}
