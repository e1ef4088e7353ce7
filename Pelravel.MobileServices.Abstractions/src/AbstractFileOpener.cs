/*
 * Wraps the abstract OpenAsync in TryOpenAsync, which returns a bool instead of throwing and
 * writes any exception's text to the console service.
 */
using System;
using System.Threading.Tasks;

using Pelravel.Common.Models;
using Pelravel.Common.Services;

namespace Pelravel.MobileServices.Abstractions
{
    public abstract class AbstractFileOpener : IFileOpener
    {
        /// <inheritdoc />
        public abstract Task OpenAsync(string filepath, string mimeType);

        /// <inheritdoc />
        public async Task<bool> TryOpenAsync(string filepath, string mimeType)
        {
            try
            {
                await OpenAsync(filepath, mimeType);

                return true;
            }
            catch (Exception e)
            {
                // When no console is current, nothing is written, but false is still returned.
                BaseService<CommonConsole>.Current?.WriteLine(e.ToString());
            }

            return false;
        }
    }
}
