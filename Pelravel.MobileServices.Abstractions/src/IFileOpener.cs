using System.Threading.Tasks;
namespace Pelravel.MobileServices.Abstractions
{
    /// <summary>
    /// Opens files in the platform's default app.
    /// </summary>
    public interface IFileOpener
    {
        /// <summary>
        /// A variant that returns false instead of failing.
        /// </summary>
        Task<bool> TryOpenAsync(string filepath, string mimeType);

        /// <summary>
        /// Opens the file using default platform software.
        /// </summary>
        /// <returns>
        /// The async.
        /// </returns>
        /// <param name='filepath'>
        /// Filepath of file to open up.
        /// </param>
        Task OpenAsync(string filepath, string mimeType);
    }
}
