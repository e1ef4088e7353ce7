/*
 * Returns a MIME type string for a given file path.
 */
namespace Pelravel.MobileServices.Abstractions
{
    public interface IMimeService
    {
        string GetMime(string filePath);
    }
}
