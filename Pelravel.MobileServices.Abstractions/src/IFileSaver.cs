/*
 * Saves a source file under a given name, either as a zip or plainly with optional file-type
 * pairs, and yields a bool result.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    public interface IFileSaver
    {
        Task<bool> SaveZipAsync(string fileName, FileInfo sourceFile);

        Task<bool> SaveAsync(string fileName, FileInfo sourceFile, IEnumerable<KeyValuePair<string, string>> acceptableFileTypes = null);
    }
}
