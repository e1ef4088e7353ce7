/*
 * Both save methods throw NotImplementedException when called, so a save through
 * CrossFileSaver.Current fails immediately instead of returning a task.
 */
using System;
using Pelravel.MobileServices.Abstractions;

namespace Pelravel.MobileServices
{
    public class FileSaver : AbstractFileSaver
    {
      public override System.Threading.Tasks.Task<bool> SaveAsync(string fileName, System.IO.FileInfo sourceFile, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> acceptableFileTypes = null)
        {
            throw new NotImplementedException();
        }

        public override System.Threading.Tasks.Task<bool> SaveZipAsync(string fileName, System.IO.FileInfo sourceFile)
        {
            throw new NotImplementedException();
        }
    }
}
