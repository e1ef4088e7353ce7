using System;
using Pelravel.Common.Interfaces;

namespace Pelravel.Common.Models
{
    /// <summary>
    /// The default IConsole; writes to the process console.
    /// </summary>
    public class CommonConsole : IConsole
    {
        public void Write(string value)
            => Console.Write(value);

        public void WriteLine(string value)
            => Console.WriteLine(value);
    }
}
