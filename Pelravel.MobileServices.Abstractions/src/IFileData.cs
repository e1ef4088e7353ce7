/*
 * Mutable holder for a file's bytes, name, path and creation time.
 */
using System;

namespace Pelravel.MobileServices.Abstractions
{
    public interface IFileData
    {
        byte[] DataArray { get; set; }

        string FileName { get; set; }

        string FilePath { get; set; }

        DateTime DateCreated { get; set; }
    }
}
