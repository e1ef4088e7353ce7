/*
 * Service contract for writing text to a console, optionally ending the line.
 */
namespace Pelravel.Common.Interfaces
{
    public interface IConsole : IService
    {
        void Write(string value);
        void WriteLine(string value);
    }
}
