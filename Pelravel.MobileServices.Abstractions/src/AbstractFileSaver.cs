using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelravel.MobileServices.Abstractions
{
    public abstract class AbstractFileSaver : IFileSaver
    {
        /// <inheritdoc />
        public abstract Task<bool> SaveZipAsync(string fileName, FileInfo sourceFile);

        /// <inheritdoc />
        public abstract Task<bool> SaveAsync(string fileName, FileInfo sourceFile,
            IEnumerable<KeyValuePair<string, string>> acceptableFileTypes = default);

        /// <summary>
        /// Drops the text after the last dot and joins the remaining pieces with no separator, so
        /// "a.b.pdf" becomes "ab".
        /// </summary>
        protected string RemoveFileExtensions(string fileName)
        {
            var strings = fileName.Split('.')
                .ToList();

            // A name with no dot splits into one element, which is kept as it is.
            if (strings.Count > 1)
                strings.RemoveAt(strings.Count - 1);

            return string.Join(string.Empty, strings);
        }
    }
}
